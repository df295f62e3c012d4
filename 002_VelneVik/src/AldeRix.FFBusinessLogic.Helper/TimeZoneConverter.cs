using System;

namespace AldeRix.FFBusinessLogic.Helper
{
    public static class TimeZoneConverter
    {
        #region Public Methods

        /// <summary>
        /// Takes a wall-clock time of the given time zone and returns it with that zone's offset.
        /// </summary>
        public static DateTimeOffset ToDateTimeOffset(DateTime dateTime, string timeZone)
        {
            TimeZoneInfo timeZoneInfo = Get_TimeZoneInfo(timeZone);
            DateTime wallClock = DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified);
            return new DateTimeOffset(wallClock, timeZoneInfo.GetUtcOffset(wallClock));
        }

        /// <summary>
        /// Returns the current time in the given time zone.
        /// </summary>
        public static DateTimeOffset GetCurrentTimeByTimeZone(string timeZone)
        {
            return TimeZoneInfo.ConvertTime(DateTimeOffset.UtcNow, Get_TimeZoneInfo(timeZone));
        }

        #endregion

        #region Private Methods

        // Time zone ids are the ones of the host (IANA ids such as "Asia/Kolkata" on Mono/Linux).
        // A tenant without a time zone falls back to the server's zone.
        private static TimeZoneInfo Get_TimeZoneInfo(string timeZone)
        {
            if (string.IsNullOrWhiteSpace(timeZone))
            {
                return TimeZoneInfo.Local;
            }
            return TimeZoneInfo.FindSystemTimeZoneById(timeZone.Trim());
        }

        #endregion
    }
}
