using System;
using App.Platform.Ioc;

namespace App.Platform.Utils
{
    /// <summary>
    /// The app's time in the club's time zone. Set moves it to a given time, from which it keeps
    /// running.
    /// </summary>
    [Provides(typeof(Clock), Singleton = true)]
    public class Clock
    {
        private TimeSpan _offset;

        public TimeZoneInfo TimeZone { get; set; } = TimeZoneInfo.Local;

        public DateTime Now => TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZone) + _offset;

        public DateTime Today => Now.Date;

        public void Set(DateTime time)
        {
            _offset = TimeSpan.Zero;
            _offset = time - Now;
        }
    }
}
