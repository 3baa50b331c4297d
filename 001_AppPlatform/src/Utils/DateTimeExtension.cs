using System;
using App.Platform.Ioc;

namespace App.Platform.Utils
{
    public static class DateTimeExtension
    {
        /// <summary>
        /// The same moment on the club's clock (Clock.TimeZone); a time of unspecified kind is
        /// taken as this machine's local time.
        /// </summary>
        public static DateTime ToClubTime(this DateTime time)
        {
            return TimeZoneInfo.ConvertTime(time, Resolver.Resolve<Clock>().TimeZone);
        }

        /// <summary>
        /// A time on the club's clock as UTC.
        /// </summary>
        public static DateTime ToUtc(this DateTime time)
        {
            return TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(time, DateTimeKind.Unspecified), Resolver.Resolve<Clock>().TimeZone);
        }
    }
}
