// Stand-in for the stream-data collector HTTP API: takes a JSON array of events for a stream key
// and a userspace, and prints one line per event instead of storing it.
using System.Text.Json;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration;

var app = WebApplication.CreateBuilder(args).Build();

app.MapPost("api/public/cl/v1/stream-data", async (HttpRequest request) =>
{
    string? streamKey = request.Query["streamKey"];
    string? userspaceId = request.Headers[Constants.UserspaceHeader];
    if (string.IsNullOrEmpty(streamKey) || string.IsNullOrEmpty(userspaceId))
    {
        return Results.BadRequest($"streamKey and the {Constants.UserspaceHeader} header are required.");
    }

    JsonDocument body;
    try
    {
        body = await JsonDocument.ParseAsync(request.Body);
    }
    catch (JsonException)
    {
        return Results.BadRequest("The body is not JSON.");
    }

    using (body)
    {
        if (body.RootElement.ValueKind != JsonValueKind.Array)
        {
            return Results.BadRequest("The body is not a JSON array.");
        }

        foreach (var streamEvent in body.RootElement.EnumerateArray())
        {
            Console.WriteLine($"stream {streamKey}, userspace {userspaceId}: {streamEvent.GetRawText()}");
        }
    }

    return Results.Ok();
});

app.Run();
