using Ixtalor.Plugins.ScomEventsDataFlow.Models;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Helpers;

/// <summary>
/// Turns vAlert times into Unix seconds and codes into their names for the mapper profile.
/// </summary>
public static class TimestampResolver
{
	/// <summary>
	/// Shifts by the zone's BaseUtcOffset when one is given, as ScomProvider.GetLastModified does.
	/// new DateTimeOffset(DateTime) takes its offset from the value's Kind: Utc gives offset zero,
	/// while Unspecified or Local use the host machine's local offset.
	/// </summary>
	public static long? ResolveTimestamp(DateTime? value, TimeZoneInfo? timeZone)
		=> value.HasValue
			? new DateTimeOffset(value.Value.AddHours(timeZone?.BaseUtcOffset.TotalHours ?? 0)).ToUnixTimeSeconds()
			: null;

	public static string? ResolvePriority(byte? priority) => ResolveName<Priority>(priority);

	public static string? ResolveSeverity(byte? severity) => ResolveName<Severity>(severity);

	public static string? ResolveAlertResolutionState(byte? resolutionState)
		=> ResolveName<ResolutionState>(resolutionState);

	private static string? ResolveName<TEnum>(byte? value) where TEnum : struct, Enum
		=> value.HasValue ? Enum.ToObject(typeof(TEnum), value.Value).ToString() : null;
}
