/*
 * Plugin variables for one run, read from the variable dictionary by ToObject.
 */
namespace Ixtalor.Plugins.ScomEventsDataFlow.Models;

public class Config
{
	public string StreamKey { get; set; } = null!;
     
     public string Host { get; set; } = null!;

     public int Port { get; set; }

     public string Login { get; set; } = null!;

     public string Password { get; set; } = null!;

     public string DbName { get; set; } = null!;
     
     public long UserspaceId { get; set; }
     
     public string? TimeZone { get; set; }

     /// <summary>
     /// Watermark in Unix seconds, shifted by the zone's base offset; null makes the run a first
     /// run.
     /// </summary>
     public long? LastModified { get; set; }
     
     public int? EventsCount { get; set; }
}
