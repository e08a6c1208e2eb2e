using System;
using AutoMapper;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Configuration.MapperProfiles
{
    /// <summary>
    /// Maps source alerts to outgoing ScomAlert records. Enum-like fields (priority, severity,
    /// resolution state, health state) are sent as their ToString() names.
    /// </summary>
    public class ScomProfile : AutoMapper.Profile
    {
        /// <summary>
        /// ForAllOtherMembers ignores any destination member not listed, so a new ScomAlert
        /// property stays at its default until it gets its own ForMember.
        /// </summary>
        public ScomProfile()
        {
            // Each timestamp is shifted by the zone's base offset before conversion. Timestamp
            // stays a DateTimeOffset, while the other time members become Unix seconds.
            CreateMap<Alert, ScomAlert>()
                .ForMember(dst => dst.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(dst => dst.Timestamp, opt => { opt.PreCondition(src => src.LastModified.HasValue);
                    // Every mapping that reads context.Items["TzInfo"] needs the caller to pass a
                    // TimeZoneInfo under that key in the Map call's options. Without it, the
                    // lookup throws; a value of another type fails the cast.
                    opt.MapFrom((src, _, __, context) => new DateTimeOffset(src.LastModified!.Value.AddHours(((TimeZoneInfo)context.Items["TzInfo"])
                    .BaseUtcOffset.TotalHours))); })
                .ForMember(dst => dst.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(dst => dst.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(dst => dst.Priority, opt => opt.MapFrom(src => src.Priority.ToString()))
                .ForMember(dst => dst.Severity, opt => opt.MapFrom(src => src.Severity.ToString()))
                .ForMember(dst => dst.ResolutionState, opt => opt.MapFrom(src => src.ResolutionState.ToString()))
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
                .ForMember(dst => dst.TimeRaised, opt => { opt.PreCondition(src => src.TimeRaised.HasValue);
                    // With the PreCondition, a missing TimeRaised leaves the member unmapped. The
                    // null branch is only reached if the condition is bypassed.
                    opt.MapFrom((src, _, __, context) => src.TimeRaised.HasValue
                        ? new DateTimeOffset(src.TimeRaised!.Value.AddHours(((TimeZoneInfo)context.Items["TzInfo"])
                            .BaseUtcOffset.TotalHours)).ToUnixTimeSeconds() : (long?)null); })
                .ForMember(dst => dst.TimeAdded, opt => { opt.PreCondition(src => src.TimeAdded.HasValue);
                    // new DateTimeOffset(DateTime) takes its offset from the value's Kind. Utc
                    // gives offset zero, while Unspecified or Local use the host machine's local
                    // offset, so the Unix seconds depend on both.
                    opt.MapFrom((src, _, __, context) => new DateTimeOffset(src.TimeAdded!.Value.AddHours(((TimeZoneInfo)context.Items["TzInfo"])
                    .BaseUtcOffset.TotalHours)).ToUnixTimeSeconds()); })
                .ForMember(dst => dst.LastModified, opt => { opt.PreCondition(src => src.LastModified.HasValue);
                    // The shift uses only the zone's base offset, so the same hours are added all
                    // year. For example, with a base offset of +5:30, TotalHours is 5.5, so 10:00
                    // becomes 15:30.
                    opt.MapFrom((src, _, __, context) => new DateTimeOffset(src.LastModified!.Value.AddHours(((TimeZoneInfo)context.Items["TzInfo"]).BaseUtcOffset.TotalHours)).ToUnixTimeSeconds()); })
                .ForMember(dst => dst.LastModifiedBy, opt => opt.MapFrom(src => src.LastModifiedBy))
                .ForMember(dst => dst.TimeResolved, opt => { opt.PreCondition(src => src.TimeResolved.HasValue);
                    opt.MapFrom((src, _, __, context) => src.TimeResolved.HasValue
                    ? new DateTimeOffset(src.TimeResolved!.Value.AddHours(((TimeZoneInfo)context.Items["TzInfo"]).BaseUtcOffset.TotalHours)).ToUnixTimeSeconds() : (long?)null); })
                .ForMember(dst => dst.TimeResolutionStateLastModified, opt => { opt.PreCondition(src => src.TimeResolutionStateLastModified.HasValue);
                    opt.MapFrom((src, _, __, context) => new DateTimeOffset(src.TimeResolutionStateLastModified!.Value.AddHours(((TimeZoneInfo)context.Items["TzInfo"]).BaseUtcOffset.TotalHours)).ToUnixTimeSeconds()); })
                .ForMember(dst => dst.Context, opt => opt.MapFrom(src => src.Context))
                .ForMember(dst => dst.ObjectInMaintenanceMode, opt => opt.MapFrom(src => src.MonitoringObjectInMaintenanceMode))
                .ForMember(dst => dst.MaintenanceModeLastModified, opt => { opt.PreCondition(src => src.MaintenanceModeLastModified.HasValue);
                    opt.MapFrom((src, _, __, context) => new DateTimeOffset(src.MaintenanceModeLastModified!.Value.AddHours(((TimeZoneInfo)context.Items["TzInfo"]).BaseUtcOffset.TotalHours)).ToUnixTimeSeconds()); })
                .ForMember(dst => dst.ObjectHealthState, opt => opt.MapFrom(src => src.MonitoringObjectHealthState.ToString()))
                .ForMember(dst => dst.StateLastModified, opt => { opt.PreCondition(src => src.StateLastModified.HasValue);
                    opt.MapFrom((src, _, __, context) => new DateTimeOffset(src.StateLastModified!.Value.AddHours(((TimeZoneInfo)context.Items["TzInfo"]).BaseUtcOffset.TotalHours)).ToUnixTimeSeconds()); })
                .ForMember(dst => dst.RepeatCount, opt => opt.MapFrom(src => src.RepeatCount))
                .ForMember(dst => dst.AlertStringName, opt => opt.MapFrom(src => src.AlertStringName))
                .ForMember(dst => dst.LanguageCode, opt => opt.MapFrom(src => src.LanguageCode))
                .ForMember(dst => dst.AlertStringDescription, opt => opt.MapFrom(src => src.AlertStringDescription))
                .ForMember(dst => dst.AlertParams, opt => opt.MapFrom(src => src.AlertParams))
                .ForAllOtherMembers(x => x.Ignore());
        }

    }
}
