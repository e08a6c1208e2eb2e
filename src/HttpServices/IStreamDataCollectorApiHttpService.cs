/*
 * Declares an async push of an untyped event list, keyed by stream key and userspace id.
 */
using System.Collections;
using System.Threading.Tasks;

namespace Ixtalor.Plugins.ScomEventsDataFlow.HttpServices
{
    public interface IStreamDataCollectorApiHttpService
    {
        Task PushEvents(string streamKey, IList events, long userspaceId);
    }
}
