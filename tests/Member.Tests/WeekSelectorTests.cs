/*
 * Tests the schedule's week strip and week period views against a clock that ViewSupport.Start
 * fixes. Each test builds a view, taps its buttons through the Tap helper and reads back the
 * chosen day, the button texts and the raised events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Member.Base.Views;
using Member.Base.Views.Schedule;
using Xamarin.Forms;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// The schedule's week pickers: which dates they show and that they never go before today.
    /// </summary>
    [Collection("App")]
    public class WeekSelectorTests
    {
        /// <summary>
        /// The clock is set to 10:00 on this Wednesday, so this date is "today" for the selectors.
        /// </summary>
        private static readonly DateTime Wednesday = new DateTime(2026, 3, 4);

        [Fact]
        public void TheStripShowsMondayToSundayOfTheChosenDayAndClampsPastDaysToToday()
        {
            ViewSupport.Start(Wednesday.AddHours(10));
            var selector = new WeekSelector();
            var changes = new List<DateTime>();
            selector.OnDateChanged += changes.Add;
            // The test relies on this order of the selector's buttons: previous, then seven day
            // buttons, then next.
            var buttons = selector.Children.OfType<Button>().ToList();
            var previous = buttons[0];
            var days = buttons.Skip(1).Take(7).ToList();
            var next = buttons[8];

            Assert.Equal(Wednesday, selector.Day);
            // The strip runs Monday to Sunday around the chosen day. A Wednesday on the 4th gives
            // days 2 to 8.
            Assert.Equal(new[] { "Mo\n2", "Tu\n3", "We\n4", "Th\n5", "Fr\n6", "Sa\n7", "Su\n8" }, days.Select(d => d.Text));

            // Next moves a whole week and keeps the weekday.
            next.Tap();
            Assert.Equal(Wednesday.AddDays(7), selector.Day);
            Assert.Equal("Mo\n9", days[0].Text);

            days[0].Tap();
            Assert.Equal(new DateTime(2026, 3, 9), selector.Day);

            previous.Tap();
            Assert.Equal(Wednesday, selector.Day);

            // This Monday is before today, so selecting it clamps to today. The last change event
            // also reports today.
            days[0].Tap();
            Assert.Equal(Wednesday, selector.Day);
            Assert.Equal(Wednesday, changes.Last());
        }

        [Fact]
        public void OnASundayTheStripStillStartsOnTheMondayBefore()
        {
            // On a Sunday evening the strip still starts six days earlier, on the Monday.
            ViewSupport.Start(new DateTime(2026, 3, 8, 18, 0, 0));
            var days = new WeekSelector().Children.OfType<Button>().Skip(1).Take(7).Select(d => d.Text).ToList();

            Assert.Equal("Mo\n2", days.First());
            Assert.Equal("Su\n8", days.Last());
        }

        [Fact]
        public void ThePeriodIsAWeekFromItsFirstDayAndGoesNoFurtherBackThanThisWeek()
        {
            ViewSupport.Start(Wednesday.AddHours(10));
            var period = new PeriodView();
            var weeks = new List<DateTime>();
            period.CurrentWeekChanged += (view, week) => weeks.Add(week);
            var previous = period.Find<Button>(b => b.StyleId == "PreviousPeriod");

            // The period starts on the Monday of today's week, and its previous button stays
            // hidden in the current week.
            Assert.Equal(new DateTime(2026, 3, 2), period.CurrentDate);
            Assert.False(previous.IsVisible);

            period.Find<Button>(b => b.StyleId == "NextPeriod").Tap();
            Assert.Equal(new DateTime(2026, 3, 9), period.CurrentDate);
            Assert.True(previous.IsVisible);
            // Find uses Single, so the period view must hold exactly one Label. Its text shows the
            // week's Monday as dd/MM/yyyy.
            Assert.Equal("Week of 09/03/2026", period.Find<Label>(l => true).Text);

            period.Find<Button>(b => b.StyleId == "TodayButton").Tap();
            Assert.Equal(new DateTime(2026, 3, 2), period.CurrentDate);
            Assert.False(previous.IsVisible);
            // Only the move to next week raised CurrentWeekChanged. Going back through the today
            // button added no entry.
            Assert.Equal(new[] { new DateTime(2026, 3, 9) }, weeks);
        }
    }
}
