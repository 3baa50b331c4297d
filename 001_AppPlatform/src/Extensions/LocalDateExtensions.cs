/*
 * Finds the start of the week that contains a date, for a chosen first weekday, and keeps the time
 * of day.
 */
using System;

namespace App.Platform.Extensions {
    public static class LocalDateExtensions {
        public static int DaysInWeek = 7;

        public static DateTime GetStartDayOfWeek(this DateTime date, DayOfWeek firstDayOfWeek)
        {
            // Adding 7 keeps the remainder non-negative; Sunday (0) with Monday (1) first gives (7
            // + 0 - 1) % 7 = 6, so the date steps back six days.
            var diff = -((DaysInWeek + ((int) date.DayOfWeek - (int) firstDayOfWeek)) % DaysInWeek);
            return date.AddDays(diff);
        }
    }
}
