// Stands in for Plugin.Calendars' ICalendars: the device calendar store.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Calendars.Abstractions
{
    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();

        Task<Calendar> CreateCalendarAsync(string calendarName);

        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);

        Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end);
    }
}
