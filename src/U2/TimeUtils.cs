/*
 * Returns milliseconds since the Unix epoch in UTC, rounded rather than truncated by
 * Convert.ToInt64.
 */
using System;

namespace U2
{
    class TimeUtils
    {
        public TimeUtils()
        {
        }

        public static long GetTimestamp()
        {
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
        }
    }
}
