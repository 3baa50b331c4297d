// Stands in for Plugin.Calendars' CalendarEventReminder: a reminder some time before an event.
using System;

namespace Plugin.Calendars.Abstractions
{
    public class CalendarEventReminder
    {
        public TimeSpan TimeBefore { get; set; }
    }
}
