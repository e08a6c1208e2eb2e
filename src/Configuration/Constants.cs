/*
 * Groups string constants into nested static classes by area; as const fields, their values are
 * compiled into each caller.
 */
namespace Ixtalor.Plugins.ScomEventsDataFlow.Configuration
{
    public static class Constants
    {
        public const string UserspaceHeader = "X-Smon-Userspace-Id";
        public const string DefaultTimeZoneId = "UTC";

        public static class AutoMapper
        {
            public const string TzInfo = "TzInfo";
        }

        public static class Db
        {
            public const string LanguageCode = "ENU";
        }
    }
}
