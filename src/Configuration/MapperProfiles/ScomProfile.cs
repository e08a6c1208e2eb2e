/*
 * Defines the single AutoMapper map from a vAlert row to the ScomAlert record that is posted to
 * the stream endpoint. ScomProvider runs it on each fetched batch and passes a TimeZoneInfo
 * through the mapping options; only Timestamp reads that zone. Byte codes become names through
 * TimestampResolver, health state becomes a name through a cast to HealthState, and nullable
 * DateTime columns become Unix seconds. PluginTaskStrategy later reads the unshifted LastModified
 * seconds from the mapped records to move its watermark forward.
 */
using AutoMapper;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;
using Ixtalor.Plugins.ScomEventsDataFlow.Helpers;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Configuration.MapperProfiles;

/// <summary>
/// Maps vAlert rows to outgoing ScomAlert records. Enum-like fields (priority, severity,
/// resolution state, health state) are sent as their names.
/// </summary>
public class ScomProfile: Profile
{
	/// <summary>
	/// Every destination member is listed here by hand, and ForAllOtherMembers ignores the rest. A
	/// property added to ScomAlert therefore stays null until it gets its own ForMember here, and
	/// configuration validation will not report it. Renamed columns are wired explicitly, for
	/// example MonitoringObjectId to ObjectId and MonitoringRuleId to RuleId. Plain members pass
	/// null source values through as null.
	/// </summary>
	public ScomProfile()
	{
        // Time columns become Unix seconds without a zone, since null is passed where the zone
        // could go. Only Timestamp is shifted, by the zone's base offset, and stays a DateTimeOffset.
        CreateMap<Alert, ScomAlert>()
            .ForMember(dst => dst.Id, opt => opt.MapFrom(src => src.Id))
            .ForMember(dst => dst.Timestamp, opt => { opt.PreCondition(src => src.LastModified.HasValue);
                // The zone is read from context.Items under Constants.AutoMapper.TzInfo, so this
                // map needs the per-call option that ScomProvider sets, and mapping without that
                // entry fails. Example: LastModified 10:00 with a zone whose base offset is +03:00
                // gives 13:00 at a zero offset. Daylight saving is not applied, because
                // BaseUtcOffset is the standard offset. When LastModified is null, the
                // precondition skips the member and Timestamp stays null.
                opt.MapFrom((src, _, __, context) => new DateTimeOffset(src.LastModified!.Value.AddHours(((TimeZoneInfo)context.Items[Constants.AutoMapper.TzInfo])
                .BaseUtcOffset.TotalHours), TimeSpan.Zero)); })
            .ForMember(dst => dst.Name, opt => opt.MapFrom(src => src.Name))
            .ForMember(dst => dst.Description, opt => opt.MapFrom(src => src.Description))
            .ForMember(dest => dest.Priority , 
                opts => opts.MapFrom(src => TimestampResolver.ResolvePriority(src.Priority)))
            .ForMember(dest => dest.Severity , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveSeverity(src.Severity)))
            .ForMember(dest => dest.ResolutionState , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveAlertResolutionState(src.ResolutionState)))
            .ForMember(dst => dst.ObjectId, opt => opt.MapFrom(src => src.MonitoringObjectId))
            .ForMember(dst => dst.ClassId, opt => opt.MapFrom(src => src.MonitoringClassId))
            .ForMember(dst => dst.ObjectDisplayName, opt => opt.MapFrom(src => src.MonitoringObjectDisplayName))
            .ForMember(dst => dst.ObjectName, opt => opt.MapFrom(src => src.MonitoringObjectName))
            .ForMember(dst => dst.ObjectPath, opt => opt.MapFrom(src => src.MonitoringObjectPath))
            .ForMember(dst => dst.ObjectFullName, opt => opt.MapFrom(src => src.MonitoringObjectFullName))
            .ForMember(dst => dst.IsMonitorAlert, opt => opt.MapFrom(src => src.IsMonitorAlert))
            .ForMember(dst => dst.ProblemId, opt => opt.MapFrom(src => src.ProblemId))
            .ForMember(dst => dst.RuleId, opt => opt.MapFrom(src => src.MonitoringRuleId))
            .ForMember(dst => dst.Category, opt => opt.MapFrom(src => src.Category))
            .ForMember(dst => dst.Owner, opt => opt.MapFrom(src => src.Owner))
            .ForMember(dst => dst.ResolvedBy, opt => opt.MapFrom(src => src.ResolvedBy))
            .ForMember(dest => dest.TimeRaised , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.TimeRaised, null)))
            .ForMember(dest => dest.TimeAdded , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.TimeAdded, null)))
            .ForMember(dest => dest.LastModified , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.LastModified, null)))
            .ForMember(dst => dst.LastModifiedBy, opt => opt.MapFrom(src => src.LastModifiedBy))
            .ForMember(dest => dest.TimeResolved , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.TimeResolved, null)))
            .ForMember(dest => dest.TimeResolutionStateLastModified , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.TimeResolutionStateLastModified, null)))
            .ForMember(dst => dst.Context, opt => opt.MapFrom(src => src.Context))
            .ForMember(dst => dst.ObjectInMaintenanceMode, opt => opt.MapFrom(src => src.MonitoringObjectInMaintenanceMode))
            .ForMember(dest => dest.MaintenanceModeLastModified , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.MaintenanceModeLastModified, null)))
            .ForMember(dst => dst.ObjectHealthState, opt => opt.MapFrom(src => src.MonitoringObjectHealthState.HasValue
                ? ((HealthState)src.MonitoringObjectHealthState.Value).ToString() : null))
            .ForMember(dest => dest.StateLastModified , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.StateLastModified, null)))
            .ForMember(dst => dst.RepeatCount, opt => opt.MapFrom(src => src.RepeatCount))
            .ForMember(dst => dst.AlertStringName, opt => opt.MapFrom(src => src.AlertStringName))
            .ForMember(dst => dst.LanguageCode, opt => opt.MapFrom(src => src.LanguageCode))
            .ForMember(dst => dst.AlertStringDescription, opt => opt.MapFrom(src => src.AlertStringDescription))
            .ForMember(dst => dst.AlertParams, opt => opt.MapFrom(src => src.AlertParams))
            .ForAllOtherMembers(x => x.Ignore());
	}
}
