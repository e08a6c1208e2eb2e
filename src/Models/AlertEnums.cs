/*
 * Defines four alert enums with explicit integer values, keeping numeric casts stable.
 */
namespace Ixtalor.Plugins.ScomEventsDataFlow.Models
{
    public enum Severity
    {
        Information = 0,
        Warning = 1,
        Error = 2
    }

    public enum Priority
    {
        Low = 0,
        Medium = 1,
        High = 2
    }

    public enum ResolutionState
    {
        New = 0,
        /// <summary>
        /// Values jump from 0 to 247; unnamed numbers in the gaps still cast without error.
        /// </summary>
        AwaitingEvidence = 247,
        AssignedToEngineering = 248,
        Acknowledged = 249,
        Scheduled = 250,
        Resolved = 254,
        Closed = 255
    }

    public enum HealthState
    {
        NotMonitored = 0,
        Healthy = 1,
        Warning = 2,
        Critical = 3
    }
}
