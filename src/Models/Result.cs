/*
 * Run output returned to the plugin host: the LastModified watermark in shifted Unix seconds.
 */
using Newtonsoft.Json.Linq;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Models;

public class Result
{
	public long? LastModified { get; set; }
}
