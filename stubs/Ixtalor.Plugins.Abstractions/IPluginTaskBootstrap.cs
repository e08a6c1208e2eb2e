// Stand-in for the task-runner host's contract library: the host reads PluginTask and calls
// RegisterServiceProvider before it resolves the strategy.
using Ixtalor.Plugins.Abstractions.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtalor.Plugins.Abstractions;

public interface IPluginTaskBootstrap
{
    PluginTask PluginTask { get; }

    void RegisterServiceProvider(IServiceCollection services, IConfiguration configuration);
}
