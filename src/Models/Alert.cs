/*
 * One keyless row of the Monitoring.vAlert view, as read by ScomProvider and mapped to ScomAlert.
 */
namespace Ixtalor.Plugins.ScomEventsDataFlow.Models;

public class Alert
{
     /// <summary>
     /// Maps straight to ScomAlert.Id and is logged for the newest event of a batch.
     /// </summary>
     public Guid Id { get; set; }
     public string? Name { get; set; }
     public string? Description { get; set; }
     public Guid? MonitoringObjectId { get; set; }
     public Guid? MonitoringClassId { get; set; }
     public string? MonitoringObjectDisplayName { get; set; }
     public string? MonitoringObjectName { get; set; }
     public string? MonitoringObjectPath { get; set; }
     public string? MonitoringObjectFullName { get; set; }
     public bool? IsMonitorAlert { get; set; }
     public Guid? ProblemId { get; set; }
     public Guid? MonitoringRuleId { get; set; }
     /// <summary>
     /// Priority, Severity and ResolutionState are byte codes that TimestampResolver turns into
     /// names during mapping.
     /// </summary>
     public byte? Priority { get; set; }
     public byte? Severity { get; set; }
     public byte? ResolutionState { get; set; }
     public string? Category { get; set; }
     public string? Owner { get; set; }
     public string? ResolvedBy { get; set; }
     public DateTime? TimeRaised { get; set; }
     public DateTime? TimeAdded { get; set; }
     /// <summary>
     /// Drives the fetch, which filters and orders on it, and the next watermark.
     /// </summary>
     public DateTime? LastModified { get; set; }
     public string? LastModifiedBy { get; set; }
     public DateTime? TimeResolved { get; set; }
     public DateTime? TimeResolutionStateLastModified { get; set; }
     public string? Context { get; set; }
     public bool? MonitoringObjectInMaintenanceMode { get; set; }
     public DateTime? MaintenanceModeLastModified { get; set; }
     /// <summary>
     /// Cast to HealthState and sent as the enum name.
     /// </summary>
     public byte? MonitoringObjectHealthState { get; set; }
     public DateTime? StateLastModified { get; set; }
     public int? RepeatCount { get; set; }
     public string? AlertStringName { get; set; }
     /// <summary>
     /// Both provider queries keep only rows whose code equals Constants.Db.LanguageCode.
     /// </summary>
     public string? LanguageCode { get; set; }
     public string? AlertStringDescription { get; set; }
     public string? AlertParams { get; set; }
}
