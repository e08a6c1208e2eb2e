/*
 * Outgoing alert record, one per vAlert row; System.Text.Json serializes a batch of them into the
 * JSON array posted to the stream endpoint.
 */
using System.Text.Json.Serialization;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Models;

public class ScomAlert
{
    /// <summary>
    /// These attributes are System.Text.Json ones, and the push serializes with System.Text.Json,
    /// so the posted names are the ones declared here.
    /// </summary>
    [JsonPropertyName("id")] public Guid? Id { get; set; }
	
	/// <summary>
	/// LastModified shifted by the zone that the mapping is given under "TzInfo".
	/// </summary>
	[JsonPropertyName("@timestamp")] public DateTimeOffset? Timestamp { get; set; }

	[JsonPropertyName("name")] public string? Name { get; set; }

	[JsonPropertyName("description")] public string? Description { get; set; }

	/// <summary>
	/// Holds the names TimestampResolver produces from the byte codes, not the numbers.
	/// </summary>
	[JsonPropertyName("priority")] public string? Priority { get; set; }
	
	[JsonPropertyName("severity")] public string? Severity { get; set; }
	
	[JsonPropertyName("resolutionState")] public string? ResolutionState { get; set; }

	/// <summary>
	/// Renamed from MonitoringObjectId; ClassId, RuleId and the Object fields likewise drop the
	/// Monitoring prefix.
	/// </summary>
	[JsonPropertyName("objectId")] public Guid? ObjectId { get; set; }

	[JsonPropertyName("classId")] public Guid? ClassId { get; set; }
	
	[JsonPropertyName("objectDisplayName")] public string? ObjectDisplayName { get; set; }

	[JsonPropertyName("objectName")] public string? ObjectName { get; set; }

	[JsonPropertyName("objectPath")] public string? ObjectPath { get; set; }

	[JsonPropertyName("objectFullName")] public string? ObjectFullName { get; set; }

	/// <summary>
	/// Nullable like the source columns; nulls are written as JSON null because the default
	/// serializer options write null properties.
	/// </summary>
	[JsonPropertyName("isMonitorAlert")] public bool? IsMonitorAlert { get; set; }
	
	[JsonPropertyName("problemId")] public Guid? ProblemId { get; set; }
 
	[JsonPropertyName("ruleId")] public Guid? RuleId { get; set; }

	[JsonPropertyName("category")] public string? Category { get; set; }

	[JsonPropertyName("owner")] public string? Owner { get; set; }

	[JsonPropertyName("resolvedBy")] public string? ResolvedBy { get; set; }

	[JsonPropertyName("timeRaised")] public long? TimeRaised { get; set; }

	[JsonPropertyName("timeAdded")] public long? TimeAdded { get; set; }
	
	/// <summary>
	/// PluginTaskStrategy takes the largest of these in a batch and adds the zone's base offset to
	/// form the next watermark.
	/// </summary>
	[JsonPropertyName("lastModified")] public long? LastModified { get; set; }
 
	[JsonPropertyName("lastModifiedBy")] public string? LastModifiedBy { get; set; }
 
	[JsonPropertyName("timeResolved")] public long? TimeResolved { get; set; }
 
	[JsonPropertyName("timeResolutionStateLastModified")] public long? TimeResolutionStateLastModified { get; set; }
 
	[JsonPropertyName("context")] public string? Context { get; set; }
 
	[JsonPropertyName("objectInMaintenanceMode")] public bool? ObjectInMaintenanceMode { get; set; }
 
	[JsonPropertyName("maintenanceModeLastModified")] public long? MaintenanceModeLastModified { get; set; }
 
	/// <summary>
	/// HealthState enum name, or null when the view has no health state.
	/// </summary>
	[JsonPropertyName("objectHealthState")] public string? ObjectHealthState { get; set; }
 
	[JsonPropertyName("stateLastModified")] public long? StateLastModified { get; set; }
 
	[JsonPropertyName("repeatCount")] public int? RepeatCount { get; set; }
 
	[JsonPropertyName("alertStringName")] public string? AlertStringName { get; set; }
 
	[JsonPropertyName("languageCode")] public string? LanguageCode { get; set; }
 
	[JsonPropertyName("alertStringDescription")] public string? AlertStringDescription { get; set; }
 
	[JsonPropertyName("alertParams")] public string? AlertParams { get; set; }
}
