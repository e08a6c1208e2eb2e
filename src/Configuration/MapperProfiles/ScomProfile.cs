using AutoMapper;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;
using Ixtalor.Plugins.ScomEventsDataFlow.Helpers;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Configuration.MapperProfiles;

/// <summary>
/// Maps vAlert rows to ScomAlert; members with matching names map by convention.
/// </summary>
public class ScomProfile: Profile
{
	public ScomProfile()
	{
        // Time columns become Unix seconds without a zone, since null is passed where the zone
        // could go.
        CreateMap<Alert, ScomAlert>()
            .ForMember(dest => dest.TimeRaised , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.TimeRaised, null)))
            .ForMember(dest => dest.TimeAdded , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.TimeAdded, null)))
            .ForMember(dest => dest.LastModified , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.LastModified, null)))
            .ForMember(dest => dest.TimeResolved , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.TimeResolved, null)))
            .ForMember(dest => dest.TimeResolutionStateLastModified , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.TimeResolutionStateLastModified, null)))
            .ForMember(dest => dest.MaintenanceModeLastModified , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.MaintenanceModeLastModified, null)))
            .ForMember(dest => dest.StateLastModified , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveTimestamp(src.StateLastModified, null)))
            .ForMember(dest => dest.Priority , 
                opts => opts.MapFrom(src => TimestampResolver.ResolvePriority(src.Priority)))
            .ForMember(dest => dest.Severity , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveSeverity(src.Severity)))
            .ForMember(dest => dest.ResolutionState , 
                opts => opts.MapFrom(src => TimestampResolver.ResolveAlertResolutionState(src.ResolutionState)));
	}
}
