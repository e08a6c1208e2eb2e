using Ixtalor.Plugins.ScomEventsDataFlow.Models;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Ixtalor.Plugins.ScomEventsDataFlow.Configuration;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Services.Implementation;

/// <summary>
/// Reads English alerts from the monitoring views; the context's connection is set per call.
/// </summary>
public class ScomProvider: IScomProvider
{
	private readonly IMapper _mapper;
	private readonly ScomContext _context;

	public ScomProvider(IMapper mapper, ScomContext context)
	{
		_mapper = mapper;
		_context = context;
	}

	public async Task<long?> GetLastModified(string connectionString, TimeZoneInfo? timeZone = null)
	{
		_context.SetConnectionString(connectionString);

		// MaxAsync over a nullable column yields null when no rows match.
		var lastModified = await _context
								 .Alerts
								 .AsNoTracking()
								 .Where(val => val.LanguageCode == Constants.Db.LanguageCode)
								 .MaxAsync(val => val.LastModified);

		if (!lastModified.HasValue)
		{
			return null;
		}

		// The view's times are UTC. Shifts by BaseUtcOffset only, ignoring daylight saving, so
		// that GetLastModifiedEvents can undo the shift exactly. Without a zone nothing is shifted.
		return (timeZone != null
				? new DateTimeOffset(lastModified.Value.AddHours(timeZone.BaseUtcOffset.TotalHours), TimeSpan.Zero)
				: new DateTimeOffset(lastModified.Value, TimeSpan.Zero))
			.ToUnixTimeSeconds();
	}
	
	public async Task<IEnumerable<ScomAlert>> GetLastModifiedEvents(
		string connectionString,
		long lastModified,
		int eventsCount,
		TimeZoneInfo? timeZone = null)
	{
		_context.SetConnectionString(connectionString);

		// The watermark is shifted by the zone's BaseUtcOffset (see GetLastModified); the shift is
		// undone so that it is compared with the view's UTC times.
		var lastModifiedValue = DateTimeOffset.FromUnixTimeSeconds(lastModified).DateTime
			.AddHours(-(timeZone?.BaseUtcOffset.TotalHours ?? 0));

		var scomAlerts = await _context
							 .Alerts
							 .AsNoTracking()
							 .Where(x => x.LanguageCode == Constants.Db.LanguageCode)
							 .Where(x => x.LastModified >= lastModifiedValue)
							 .OrderBy(x => x.LastModified)
							 .Take(eventsCount)
							 .ToListAsync();

		// The zone is passed through mapping options under "TzInfo"; the profile's resolvers here
		// pass null instead.
		var mapping = _mapper.Map<IEnumerable<ScomAlert>>(scomAlerts,
										 opt => { opt.Items[Constants.AutoMapper.TzInfo] = timeZone; });

		return mapping;
	}
}
