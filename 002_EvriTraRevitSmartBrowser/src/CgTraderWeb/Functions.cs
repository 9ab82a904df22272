using System;

namespace EvriTra.Revit.SmartBrowser.CgTraderWeb
{
    public static class Functions
    {
        /// <summary>
        /// Milliseconds since 1 January 1970 (UTC) of the given time.
        /// </summary>
        public static long GetTimestampWithMiliseconds(DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }
    }
}
