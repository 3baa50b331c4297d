// Stands in for Plugin.Calendars' device implementation: calendars and events kept in a JSON file in the app data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public class CalendarsImplementation : ICalendars
    {
        private class Store
        {
            public List<Calendar> Calendars { get; set; } = new List<Calendar>();

            public Dictionary<string, List<CalendarEvent>> Events { get; set; } = new Dictionary<string, List<CalendarEvent>>();
        }

        private static string FilePath => Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, "calendars.json");

        private static Store Load()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        private static void Save(Store store)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }

        public Task<IList<Calendar>> GetCalendarsAsync()
        {
            return Task.FromResult<IList<Calendar>>(Load().Calendars);
        }

        public Task<Calendar> CreateCalendarAsync(string calendarName)
        {
            var store = Load();
            var calendar = new Calendar { ExternalID = Guid.NewGuid().ToString(), Name = calendarName, CanEditEvents = true };
            store.Calendars.Add(calendar);
            store.Events[calendar.ExternalID] = new List<CalendarEvent>();
            Save(store);
            return Task.FromResult(calendar);
        }

        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            var store = Load();
            var events = store.Events[calendar.ExternalID];
            if (calendarEvent.ExternalID == null)
            {
                calendarEvent.ExternalID = Guid.NewGuid().ToString();
            }

            events.RemoveAll(e => e.ExternalID == calendarEvent.ExternalID);
            events.Add(calendarEvent);
            Save(store);
            return Task.CompletedTask;
        }

        public Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end)
        {
            IList<CalendarEvent> events = Load().Events[calendar.ExternalID]
                .Where(e => e.End >= start && e.Start <= end)
                .OrderBy(e => e.Start)
                .ToList();
            return Task.FromResult(events);
        }
    }
}
