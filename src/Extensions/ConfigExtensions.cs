/*
 * Seeds the run result with the incoming LastModified watermark.
 */
using Ixtalor.Plugins.ScomEventsDataFlow.Models;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Extensions;

public static class ConfigExtensions
{
	public static Result ToResult(this Config config)
		=> new()
		{
			LastModified = config.LastModified
		};
}
