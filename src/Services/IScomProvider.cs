using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixtalor.Plugins.ScomEventsDataFlow.Models;

namespace Ixtalor.Plugins.ScomEventsDataFlow.Services
{
    /// <summary>
    /// Интерфейс для работы с SCOM.
    /// </summary>
    public interface IScomProvider
    {
        /// <summary>
        /// Получить дату последней модификации события.
        /// </summary>
        Task<long?> GetLastModified(string connectionString, TimeZoneInfo? timeZone = null);

        /// <summary>
        /// Получить события, последнее изменение которых было после указанного времени.
        /// </summary>
        Task<IEnumerable<ScomAlert>> GetLastModifiedEvents(string connectionString, long lastModified, int eventsCount, TimeZoneInfo? timeZone = null);
    }
}
