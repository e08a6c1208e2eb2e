/*
 * Registers the plugin with the host under the scomEventsDataFlow command and wires its services:
 * a transient strategy, a DbContext, one shared mapper, scoped HTTP and SCOM services, and
 * Settings from configuration.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Ixtalor.Plugins.Abstractions;
using Ixtalor.Plugins.Abstractions.Models;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration.MapperProfiles;
using Ixtalor.Plugins.ScomEventsDataFlow.HttpServices;
using Ixtalor.Plugins.ScomEventsDataFlow.HttpServices.Implementation;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;
using Ixtalor.Plugins.ScomEventsDataFlow.Services;
using Ixtalor.Plugins.ScomEventsDataFlow.Services.Implementation;
using AutoMapperConfiguration = AutoMapper.MapperConfiguration;

namespace Ixtalor.Plugins.ScomEventsDataFlow;

public class PluginTaskBootstrap: IPluginTaskBootstrap
{
     private const string Name = "Scom - Events Data Flow";
     private const string Command = "scomEventsDataFlow";
     
     /// <summary>
     /// Each read creates a new PluginTask that points the host at PluginTaskStrategy, which is
     /// resolved from the services registered below.
     /// </summary>
     public PluginTask PluginTask => new PluginTask(Name, Command, typeof(PluginTaskStrategy));

     public void RegisterServiceProvider(IServiceCollection services, IConfiguration configuration)
     {
          services.AddTransient<PluginTaskStrategy>();
          
          services.AddDbContext<ScomContext>();
          
          // The mapper is built once from ScomProfile and registered as a singleton instance
          // shared by every scope.
          var mapperConfig = new AutoMapperConfiguration(cfg => {
               cfg.AddProfile<ScomProfile>();
          });
          
          var mapper = mapperConfig.CreateMapper();
          
          services.AddSingleton(mapper);

          services.AddScoped<IStreamDataCollectorApiHttpService, StreamDataCollectorApiHttpService>();
          
          services.AddScoped<IScomProvider, ScomProvider>();

          // Binds Settings from the root, so BaseUri is read as a top-level key and keeps its
          // default when absent.
          services.Configure<Settings>(configuration);
     }
}
