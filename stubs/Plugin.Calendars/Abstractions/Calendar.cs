// Stands in for Plugin.Calendars' Calendar: a device calendar.
namespace Plugin.Calendars.Abstractions
{
    public class Calendar
    {
        public string ExternalID { get; set; }

        public string Name { get; set; }

        public bool CanEditEvents { get; set; }
    }
}
