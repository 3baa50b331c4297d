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
    }
}
