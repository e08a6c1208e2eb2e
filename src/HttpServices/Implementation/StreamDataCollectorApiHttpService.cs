/*
 * Posts a batch of mapped events as one JSON array to the stream-data endpoint under the
 * configured base URI, tagging the request with the userspace header.
 */
using System.Collections;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Options;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;
using Ixtalor.Plugins.ScomEventsDataFlow.HttpServices;

namespace Ixtalor.Plugins.ScomEventsDataFlow.HttpServices.Implementation;

public class StreamDataCollectorApiHttpService : IStreamDataCollectorApiHttpService
{
    private const string StreamDataApiUri = "api/public/cl/v1/stream-data";
    
    private readonly string _baseUri;
    private readonly IHttpClientFactory _httpClientFactory;

    private readonly TimeSpan _defaultTimeout = TimeSpan.FromSeconds(30);

    public StreamDataCollectorApiHttpService(
	    IOptions<Settings> settings,
	    IHttpClientFactory httpClientFactory)
    {
	    _baseUri = settings.Value.BaseUri;
	    _httpClientFactory = httpClientFactory;
    }
 
    public async Task PushEvents(string streamKey, IList events, long userspaceId)
    {
	    // An empty batch sends no request.
	    if (events.Count == 0)
	    {
		    return;
	    }

	    // Relative resolution: if BaseUri has a path without a trailing slash, the API path
	    // replaces its last segment.
	    var streamUri = new Uri(new Uri(_baseUri), $"{StreamDataApiUri}?streamKey={streamKey}");

	    var request = new StringContent(
		    JsonSerializer.Serialize(events),
		    Encoding.UTF8,
		    "application/json");

	    var client = _httpClientFactory.CreateClient();

		try
	    {
 		    client.DefaultRequestHeaders.TryAddWithoutValidation(
 			    Constants.UserspaceHeader, userspaceId.ToString());

		    // After 30 seconds the post is cancelled and throws, instead of waiting on the
		    // client's own timeout.
		    using var cts = new CancellationTokenSource(_defaultTimeout);
		    
		    var response = await client.PostAsync(streamUri, request, cts.Token);

		    // A non-success status throws HttpRequestException, so Run never reaches the line that
		    // moves the watermark.
		    response.EnsureSuccessStatusCode();
 	    }
 	    finally
 	    {
 		    client?.Dispose();
 	    }

    }
}
