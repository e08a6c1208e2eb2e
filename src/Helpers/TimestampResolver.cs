using Ixtalor.Plugins.ScomEventsDataFlow.Models;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Helpers;

/// <summary>
/// Turns vAlert times into Unix seconds and codes into their names for the mapper profile.
/// </summary>
public static class TimestampResolver
{
	/// <summary>
	/// Takes the value as UTC, as the view's times are, and shifts it by the zone's BaseUtcOffset
	/// when one is given, as ScomProvider.GetLastModified does.
	/// </summary>
	public static long? ResolveTimestamp(DateTime? value, TimeZoneInfo? timeZone)
		=> value.HasValue
			? new DateTimeOffset(value.Value.AddHours(timeZone?.BaseUtcOffset.TotalHours ?? 0), TimeSpan.Zero).ToUnixTimeSeconds()
			: null;

	public static string? ResolvePriority(byte? priority) => ResolveName<Priority>(priority);

	public static string? ResolveSeverity(byte? severity) => ResolveName<Severity>(severity);

	public static string? ResolveAlertResolutionState(byte? resolutionState)
		=> ResolveName<ResolutionState>(resolutionState);

	private static string? ResolveName<TEnum>(byte? value) where TEnum : struct, Enum
		=> value.HasValue ? Enum.ToObject(typeof(TEnum), value.Value).ToString() : null;
}
