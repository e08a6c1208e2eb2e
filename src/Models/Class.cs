/*
 * One keyless row of the localized monitoring class view.
 */
namespace Ixtalor.Plugins.ScomEventsDataFlow.Models;

public class Class
{
     public Guid Id { get; set; }
     public string? DisplayName { get; set; }
     public string? Description { get; set; }
     public string? LanguageCode { get; set; }
}
