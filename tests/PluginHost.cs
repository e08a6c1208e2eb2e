/*
 * Test harness that wires the plug-in as the host does, with a throwaway SQLite file in place of
 * the SCOM database and a recording handler in place of the collector's HTTP endpoint. A module
 * initializer first moves the process's local zone off UTC. Each PluginHost builds its database
 * file from scom.sql plus extra SQL, registers an IHttpClientFactory whose clients all go through
 * its one RecordingHandler, and then lets PluginTaskBootstrap register the rest. Run resolves the
 * strategy in a fresh scope for each call, and Dispose frees the provider before deleting the
 * file.
 */
using System.Net;
using Ixtalor.Plugins.Abstractions;
using Ixtalor.Plugins.ScomEventsDataFlow;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using ScomDatabase;

namespace ScomEventsDataFlow.Tests;

/// <summary>
/// The tests run with a local zone other than UTC, so that a view time taken as the machine's
/// local time shows.
/// </summary>
internal static class LocalZone
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void SetNewYork()
    {
        Environment.SetEnvironmentVariable("TZ", "America/New_York");
        // Clearing the cached data makes TimeZoneInfo.Local be looked up again after TZ changes;
        // ModuleInitializer runs this before any test code in the assembly.
        TimeZoneInfo.ClearCachedData();
    }
}

/// <summary>
/// Records each request and answers with Status.
/// </summary>
public sealed class RecordingHandler : HttpMessageHandler
{
    public HttpStatusCode Status { get; set; } = HttpStatusCode.OK;

    public List<(HttpRequestMessage Request, string Body)> Requests { get; } = [];

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        Requests.Add((request, await request.Content!.ReadAsStringAsync(cancellationToken)));
        return new HttpResponseMessage(Status);
    }

    public IHttpClientFactory Factory() => new ClientFactory(this);

    private sealed class ClientFactory(RecordingHandler handler) : IHttpClientFactory
    {
        /// <summary>
        /// The client name is ignored and disposeHandler is false, so every client shares the one
        /// handler, and disposing a client leaves the handler and its recorded Requests intact.
        /// </summary>
        public HttpClient CreateClient(string name) => new(handler, disposeHandler: false);
    }
}

/// <summary>
/// Wires the plug-in as the host does, on a SQLite file made from scom.sql plus the given SQL.
/// </summary>
public sealed class PluginHost : IDisposable
{
    public const string BaseUri = "http://collector.test/smon/";

    /// <summary>
    /// Each host gets a fresh file, so hosts in parallel tests never share rows.
    /// </summary>
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"scom-{Guid.NewGuid():N}.db");

    public RecordingHandler Handler { get; } = new();

    public ServiceProvider Services { get; }

    public PluginHost(string sql = "")
    {
        // Pooling=False lets closing the connection release the file, so Dispose can delete it.
        using (var connection = new SqliteConnection($"Data Source={_database};Pooling=False"))
        {
            connection.Open();
            var command = connection.CreateCommand();
            // The extra SQL runs after scom.sql, so a test can change the seeded rows, for example
            // by deleting the ENU alerts.
            command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "scom.sql")) + sql;
            command.ExecuteNonQuery();
        }

        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["BaseUri"] = BaseUri })
            .Build();
        var services = new ServiceCollection().AddLogging().AddSingleton(Handler.Factory());
        new PluginTaskBootstrap().RegisterServiceProvider(services, configuration);
        services.ConfigureDbContext<ScomContext>(options =>
            options.AddInterceptors(new ScomDatabaseInterceptor(_database)));
        Services = services.BuildServiceProvider();
    }

    public async Task<object?> Run(long? lastModified = null, string timeZone = "UTC",
        string streamKey = "scom-alerts", int? eventsCount = null)
    {
        using var scope = Services.CreateScope();
        var strategy = (IPluginTaskStrategy)scope.ServiceProvider.GetRequiredService(
            new PluginTaskBootstrap().PluginTask.StrategyType);
        // A null lastModified or eventsCount goes into the dictionary as a null value, which the
        // first-run test relies on to mean no watermark yet.
        var variables = new Dictionary<string, object>
        {
            ["StreamKey"] = streamKey, ["Host"] = "scom-db.local", ["Port"] = 1433, ["Login"] = "reader",
            ["Password"] = "secret", ["DbName"] = "OperationsManager", ["UserspaceId"] = 42,
            ["TimeZone"] = timeZone, ["LastModified"] = lastModified!, ["EventsCount"] = eventsCount!
        };
        var result = await strategy.Run(variables, ["Password"], CancellationToken.None);
        // Only the returned watermark comes back from Run; tests read the posted events from
        // Handler.
        return result["LastModified"];
    }

    public void Dispose()
    {
        Services.Dispose();
        File.Delete(_database);
    }
}
