// Stands in for Plugin.Calendars' CrossCalendars: the device calendar store of this machine.
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public static class CrossCalendars
    {
        public static ICalendars Current { get; } = new CalendarsImplementation();
    }
}
