// Stand-in for the task-runner host's contract library: the task as the host lists it; the host
// resolves the strategy by StrategyType.
namespace Ixtalor.Plugins.Abstractions.Models;

public record PluginTask(string Name, string Command, Type StrategyType);
