using System;

namespace GameLogic.Engine.DateTimes
{
    /// <summary>
    /// Date and time conversions for times the server sends as Unix seconds.
    /// </summary>
    class CSDateTimes
    {
        /// <summary>
        /// Seconds from 1970-01-01 00:00 UTC to the given time.
        /// </summary>
        public static int ConvertDateTimeInt(DateTime time)
        {
            return (int)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
