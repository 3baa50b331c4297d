/*
 * Builds timetable views from hand-made occurrence data and reads their labels and buttons. The
 * row cell's place text depends on group size, attendance, joined and waiting state. The day
 * header names its day. The action view's button offers the first action, hides for a banned
 * member in a strike category, shows when booking opens, or offers the calendar for a read-only
 * class. The ban is set through the session of the runtime settings service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Member.Base.Services;
using Member.Base.Cells.CollectionCells;
using Member.Base.Headers;
using Member.Base.Headers.GroupingCollections;
using Member.Base.Views.Schedule;
using App.Platform.Ioc;
using Xamarin.Forms;
using Xunit;
using ClubSettings = Member.Base.Api.Models.Serialize.Club.Settings;
using Occurrence = Member.Base.Api.Models.Serialize.Occurrence.Index;
using OccurrenceAction = Member.Base.Api.Models.Serialize.Occurrence.Action;
using Profile = Member.Base.Api.Models.Serialize.Profile.Form;

namespace Member.Tests
{
    /// <summary>
    /// A class in the timetable: what its row says about free places, and which action its booking
    /// button offers, or when it offers none.
    /// </summary>
    [Collection("App")]
    public class OccurrenceViewTests
    {
        /// <summary>
        /// Each row is size, attending, joined, waiting, waiting position, expected text. Twelve
        /// places with 10 taken leave 2. A full class offers the wait list unless the member has
        /// joined. A joined member sees Full when the class is full and Booked otherwise. A waiting
        /// position above 10 shows as &gt;10.
        /// </summary>
        [Theory]
        [InlineData(12, 10, false, false, 0, "2 spaces left")]
        [InlineData(12, 11, false, false, 0, "1 space left")]
        [InlineData(12, 12, false, false, 0, "Wait list")]
        [InlineData(12, 12, true, false, 0, "Full")]
        [InlineData(12, 9, true, false, 0, "Booked")]
        [InlineData(12, 12, false, true, 3, "3 on Wait List")]
        [InlineData(12, 12, false, true, 14, ">10 on Wait List")]
        public void TheRowTellsTheFreePlacesOrTheMembersOwnPlace(long size, long attending, bool joined, bool waiting, long position, string text)
        {
            ViewSupport.Start(DateTime.Now);
            var cell = new CollectionOccurrenceCell();
            cell.BindingContext = new Occurrence
            {
                ServiceTitle = "Spin",
                LocationName = "North",
                SubLocationName = "Studio 2",
                ServiceGroupSize = size,
                AttendedClientsCount = attending,
                IsJoined = joined,
                IsWaiting = waiting,
                PositionOnWaitingList = position
            };

            // The title line joins service, location and sub-location.
            Assert.Contains(cell.Descendants().OfType<Label>(), l => l.Text == "Spin at North (Studio 2)");
            Assert.Contains(cell.Descendants().OfType<Label>(), l => l.Text == text);
        }

        [Fact]
        public void TheDayHeaderNamesTheDay()
        {
            ViewSupport.Start(DateTime.Now);
            // A day group with no occurrences still gives the header its day's name.
            var header = new TextHeader { BindingContext = new Day<Occurrence>(new DateTime(2026, 3, 4), new Occurrence[0]) };

            Assert.Equal("Wednesday 4 March", header.Label.Text);
        }

        [Fact]
        public void TheButtonOffersTheFirstActionUnlessAStruckMemberIsBanned()
        {
            ViewSupport.Start(DateTime.Now);
            var occurrence = new Occurrence
            {
                ServiceCategoryId = 5,
                ServiceId = 9,
                OccursAt = DateTime.Now.AddDays(1),
                Actions = new List<OccurrenceAction> { OccurrenceAction.Join, OccurrenceAction.Wait }
            };
            var view = new ActionView<Occurrence>();
            var requested = new List<OccurrenceAction>();
            view.ActionRequested += (item, action) => requested.Add(action);
            // The predicate matches any button, so this takes the view's first button, which later
            // updates change in place.
            var button = view.Find<Button>(b => true);

            view.UpdateView(occurrence);
            // The first action, Join, shows as Book, and tapping raises ActionRequested with it.
            Assert.Equal("Book", button.Text);
            Assert.True(button.IsVisible);

            button.Tap();
            Assert.Equal(new[] { OccurrenceAction.Join }, requested);

            var session = Resolver.Resolve<IRuntimeSettingsService>().Session;
            // A banned member whose class category, id 5, is among the strike categories (held as
            // text) gets no button.
            session.CurrentUserProfile = new Profile { IsBookingBanned = true };
            session.CurrentClubSettings = new ClubSettings { StrikeServiceCategoryIds = new List<string> { "5" }, StrikeServiceIds = new List<string>() };
            view.UpdateView(occurrence);
            Assert.False(button.IsVisible);

            // With no strike category left, the ban does not apply to this class and the button
            // comes back.
            session.CurrentClubSettings.StrikeServiceCategoryIds.Clear();
            view.UpdateView(occurrence);
            Assert.True(button.IsVisible);
        }

        [Fact]
        public void OnTheClassPageABookingThatOpensLaterSaysWhenAndAPastClassCanGoInTheCalendar()
        {
            ViewSupport.Start(DateTime.Now);
            var occursAt = DateTime.Now.AddDays(3);
            var occurrence = new Occurrence
            {
                OccursAt = occursAt,
                RestrictToBookInAdvanceTimeInHours = 48,
                Actions = new List<OccurrenceAction> { OccurrenceAction.Join }
            };
            // true builds the class page's version of the view.
            var view = new ActionView<Occurrence>(true);
            var button = view.Find<Button>(b => true);

            view.UpdateView(occurrence);
            // Booking opens 48 hours before a class three days away, so the button shows that time
            // upper-cased and has no command.
            Assert.Equal("Booking opens " + occursAt.AddHours(-48).ToString("ddd d MMM, HH:mm", CultureInfo.GetCultureInfo("en")).ToUpper(), button.Text);
            Assert.Null(button.Command);

            // With no booking window and a read-only class, the button offers to add it to the
            // calendar.
            occurrence.RestrictToBookInAdvanceTimeInHours = null;
            occurrence.IsReadonly = true;
            view.UpdateView(occurrence);
            Assert.Equal("Add to calendar", button.Text);
        }
    }
}
