// Plays the task-runner host for one run of the plug-in: wires it as the host does, with the SCOM
// database stand-in attached, runs its strategy with the task's variables from a JSON file and
// writes the returned variables back into that file for the next run.
using Ixtalor.Plugins.Abstractions;
using Ixtalor.Plugins.ScomEventsDataFlow;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using ScomDatabase;

var configuration = new ConfigurationBuilder()
    .AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json"))
    .AddCommandLine(args)
    .Build();

var services = new ServiceCollection()
    .AddLogging(logging => logging.AddConsole())
    .AddHttpClient();
var bootstrap = new PluginTaskBootstrap();
bootstrap.RegisterServiceProvider(services, configuration);
services.ConfigureDbContext<ScomContext>(options =>
    options.AddInterceptors(new ScomDatabaseInterceptor(configuration["Database"]!)));

var variablesFile = configuration["Variables"]!;
var variables = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(variablesFile))!;

IDictionary<string, object> returned;
await using (var provider = services.BuildServiceProvider())
await using (var scope = provider.CreateAsyncScope())
{
    var strategy = (IPluginTaskStrategy)scope.ServiceProvider.GetRequiredService(bootstrap.PluginTask.StrategyType);
    returned = await strategy.Run(variables, ["Password"], CancellationToken.None);
}

foreach (var (name, value) in returned)
{
    variables[name] = value;
}
File.WriteAllText(variablesFile, JsonConvert.SerializeObject(variables, Formatting.Indented));
Console.WriteLine($"Returned variables: {JsonConvert.SerializeObject(returned)}");
