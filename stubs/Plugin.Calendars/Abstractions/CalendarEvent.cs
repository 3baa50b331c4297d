// Stands in for Plugin.Calendars' CalendarEvent: an event in a device calendar.
using System;
using System.Collections.Generic;

namespace Plugin.Calendars.Abstractions
{
    public class CalendarEvent
    {
        public string ExternalID { get; set; }

        public string Name { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public IList<CalendarEventReminder> Reminders { get; set; }
    }
}
