/*
 * Bound from the root configuration; BaseUri is the base address for the stream API.
 */
namespace Ixtalor.Plugins.ScomEventsDataFlow.Models;

public class Settings
{
     public string BaseUri { get; set; } = "http://localhost";
}
