/*
 * Runs one incremental sync from SCOM's alert view to the stream API, using a LastModified
 * watermark carried in the plugin variables. Run validates the config and picks a time zone. When
 * no watermark is present, it only records the newest alert time and returns. Otherwise it fetches
 * up to EventsCount alerts newer than the watermark through IScomProvider, posts them, and returns
 * the largest LastModified, shifted by the zone's base offset, as the new watermark. A failed post
 * throws before the watermark changes.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Ixtalor.Plugins.Abstractions;
using Ixtalor.Plugins.Abstractions.Exceptions;
using Ixtalor.Plugins.Abstractions.Extensions;
using Ixtalor.Plugins.Abstractions.Models;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration;
using Ixtalor.Plugins.ScomEventsDataFlow.Extensions;
using Ixtalor.Plugins.ScomEventsDataFlow.Helpers;
using Ixtalor.Plugins.ScomEventsDataFlow.HttpServices;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;
using Ixtalor.Plugins.ScomEventsDataFlow.Services;

namespace Ixtalor.Plugins.ScomEventsDataFlow;

public class PluginTaskStrategy: IPluginTaskStrategy
{
    private const int DefaultEventsCount = 100;

    private readonly IStreamDataCollectorApiHttpService _streamDataCollectorApiHttpService;
    private readonly IScomProvider _scomService;
    private readonly ILogger<PluginTaskStrategy> _logger;
    private readonly IMapper _mapper;

    public PluginTaskStrategy(
	    IStreamDataCollectorApiHttpService streamDataCollectorApiHttpService,
	    IScomProvider scomService,
	    ILogger<PluginTaskStrategy> logger,
	    IMapper mapper)
    {
	    _streamDataCollectorApiHttpService = streamDataCollectorApiHttpService;
	    _scomService = scomService;
	    _logger = logger;
	    _mapper = mapper;
    }

	public async Task<IDictionary<string, object>> Run(IDictionary<string, object> variables,
		IEnumerable<string> securedVariables, CancellationToken cancellationToken)
	{
		var config = variables.ToObject<Config>();
		var result = config.ToResult();

		var streamKey = config.StreamKey;

		var host = config.Host;
		var port = config.Port;
		var login = config.Login;
		var password = config.Password;
		var dbName = config.DbName;

		var userspaceId = config.UserspaceId;

		// Port 0 counts as missing, so ConnectionStringBuilder always gets an explicit port from
		// here.
		if (string.IsNullOrWhiteSpace(host)
		    || port == 0
		    || string.IsNullOrWhiteSpace(login)
		    || string.IsNullOrWhiteSpace(password)
		    || string.IsNullOrWhiteSpace(dbName)
		    || string.IsNullOrWhiteSpace(streamKey))
		{
			throw new PluginNotConfiguredException();
		}

		var connectionString = ConnectionStringBuilder.Create(host, port, login, password, dbName);
		
		// A missing TimeZone falls back to Constants.DefaultTimeZoneId, and an id absent from the
		// NodaTime mapping falls back to UTC.
		var timeZone = GetTimeZoneInfo(config.TimeZone ?? Constants.DefaultTimeZoneId);

		// A first run pushes nothing and only returns the watermark; if the view is empty it
		// returns none, so the next run is again a first run.
		if (await IsFirstScomRun(connectionString, timeZone, result))
		{
			return result.ToDictionary();
		}

		var scomEvents = (await GetScomEvents(connectionString, timeZone, config)).ToList();

		if (!scomEvents.Any())
		{
			_logger.LogInformation("No events are found.");
			return result.ToDictionary();
		}

		// The query orders by LastModified, so the last element is a newest row; it is used only
		// for the log.
		var lastEvent = scomEvents.Last();
		// Example with a +03:00 base offset: a newest row at 10:00:00 UTC gives its unshifted
		// seconds here, and the returned watermark adds 10800 to them.
		var lastModified = scomEvents
			.Where(x => x.LastModified.HasValue)
			.Max(val => val.LastModified!.Value);
		var lastEventDateTime = DateTimeOffset.FromUnixTimeSeconds(lastModified);
		
		_logger.LogInformation($"Events received: {scomEvents.Count}. " +
		                       $"Last event ID: {lastEvent.Id}. " +
		                       $"Last event time: {lastEventDateTime}.");
		
		var events = _mapper.Map<List<ScomAlert>>(scomEvents);

		await _streamDataCollectorApiHttpService.PushEvents(streamKey, events, userspaceId);

		// ScomAlert.LastModified is not shifted; the watermark is, as on the first run.
		result.LastModified = lastModified + (long)timeZone.BaseUtcOffset.TotalSeconds;

		return result.ToDictionary();
	}

     private async ValueTask<bool> IsFirstScomRun(string connectionString, TimeZoneInfo timeZone, Result result)
     {
	     if (result.LastModified != null)
	     {
		     return false;
	     }

	     _logger.LogInformation("Plugin configuration last modified date is not set. Receiving last event from SCOM.");

	     // Returned in the same shifted seconds that Run writes later, so both paths feed
	     // GetLastModifiedEvents the same form.
	     var lastModified = await _scomService.GetLastModified(connectionString, timeZone);

	     if (lastModified != null)
	     {
		     result.LastModified = lastModified;

		     _logger.LogInformation($"Last received event date: {lastModified}.");

		     return true;
	     }

	     _logger.LogInformation("No events are found.");

	     return true;
     }

     private async Task<IEnumerable<ScomAlert>> GetScomEvents(
	     string connectionString, TimeZoneInfo timeZone, Config config)
     {
	     if (config.LastModified == null)
	     {
		     return Array.Empty<ScomAlert>();
	     }

	     var lastModified = config.LastModified;
	     
	     // Adding 1 second, together with the provider's >= filter, keeps rows at the watermark
	     // second from being sent again; EventsCount caps the batch and defaults to 100.
	     return await _scomService.GetLastModifiedEvents(
		     connectionString,
		     lastModified.Value + 1,
		     config.EventsCount ?? DefaultEventsCount,
		     timeZone);
     }

	 private static TimeZoneInfo GetTimeZoneInfo(string? timeZoneId)
     {
	     var utcTz = TimeZoneInfo.Utc;
     
	     if (string.IsNullOrEmpty(timeZoneId))
	     {
		     return utcTz;
	     }
     
	     var tzInfo = GetTimeZoneInfoForTzdbId(timeZoneId);

	     return tzInfo ?? utcTz;
     }
     
     private static TimeZoneInfo? GetTimeZoneInfoForTzdbId(string tzdbId)
     {
	     // NodaTime's CLDR Windows mapping links each Windows zone id to IANA ids; the first entry
	     // that lists the given id wins, compared case-insensitively.
	     var mapZones = NodaTime.TimeZones.TzdbDateTimeZoneSource.Default.WindowsMapping.MapZones;
     
	     var mapZone = mapZones.FirstOrDefault(x => x.TzdbIds.Any(id
		     => id.Equals(tzdbId, StringComparison.OrdinalIgnoreCase)));
     
	     if(mapZone == null)
	     {
		     return null;
	     }
     
	     var timeZones = TimeZoneInfo.GetSystemTimeZones();
     
	     // If the mapped Windows id is not a system zone, as on systems whose zones use IANA ids,
	     // the IANA id itself is looked up; FindSystemTimeZoneById throws if that also fails.
	     if (!timeZones.Any(x => x.Id == mapZone.WindowsId))
	     {
		     return TimeZoneInfo.FindSystemTimeZoneById(tzdbId);
	     }

	     return TimeZoneInfo.FindSystemTimeZoneById(mapZone.WindowsId);
     }
}
