/*
 * One keyless row of the Monitoring.vMonitoringObject view, exposed through ScomContext.Objects;
 * ScomProfile defines no map for it.
 */
namespace Ixtalor.Plugins.ScomEventsDataFlow.Models;

public class Object
{
     public Guid Id { get; set; }
     public Guid? TypedManagedEntityId { get; set; }
     public string? FullName { get; set; }
     public string? Name { get; set; }
     public string? Path { get; set; }
     public string? DisplayName { get; set; }
     public DateTime? LastModified { get; set; }
     public Guid? MonitoringClassId { get; set; }
     public byte? HealthState { get; set; }
     public string? OperationalState { get; set; }
     public DateTime? StateLastModified { get; set; }
     public bool? InMaintenanceMode { get; set; }
     public DateTime? MaintenanceModeLastModified { get; set; }
     public DateTime? TimeAdded { get; set; }
     /// <summary>
     /// A Guid here, while Alert.LastModifiedBy is a string.
     /// </summary>
     public Guid? LastModifiedBy { get; set; }
}
