/*
 * Plain settings object holding three answer flags plus booking and workout counts.
 */
namespace Member.Base.Models.Settings
{
    public class RateMeSettings
    {
        public bool YesPressed { get; set; }
        public bool LaterPressed { get; set; }
        public bool NoPressed { get; set; }
        public int BookingCount { get; set; }
        public int WorkoutCount { get; set; }
    }
}
