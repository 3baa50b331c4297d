/*
 * End-to-end tests of the timetable screens on the device's text screen. Each test starts a fresh
 * RunningApp and seeds or edits the server state under a lock on that state. It then logs in, sets
 * the app clock through a backdoor command and drives the screens with tap, type and swipe
 * commands. Expected rows come from the server state through Classes and are compared with what
 * Rows parses from the screen; WaitForRows and WaitForList poll for about 15 seconds. Times are
 * written on the club's clock and converted to UTC, which is how occurrences keep starts_at.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using App.Platform.Ioc;
using App.Platform.Services.PreferenceService;
using Member.Base.Commands;
using Member.Base.Pages.Schedule;
using Member.Base.Services;
using Newtonsoft.Json.Linq;
using Plugin.Calendars;
using Server;
using Xamarin.Forms;
using Xunit;
using Service = Member.Base.Api.Models.Serialize.Service;
using UIConfig = Member.Base.UIConfig;

namespace Member.Tests
{
    /// <summary>
    /// The timetable as a member uses it on the text screen: the club's week, the class page and
    /// its booking actions, the calendar, my schedule and a trainer's time slots.
    /// </summary>
    [Collection("App")]
    public class ScheduleJobTests
    {
        /// <summary>
        /// A fixed culture, so day and month names match the app's English text on any machine
        /// locale.
        /// </summary>
        private static readonly CultureInfo English = CultureInfo.GetCultureInfo("en");
        /// <summary>
        /// Every club-clock value is converted through this zone, so daylight-saving shifts are
        /// taken into account.
        /// </summary>
        private static readonly TimeZoneInfo Club = TimeZoneInfo.FindSystemTimeZoneById("Europe/Amsterdam");

        /// <summary>
        /// Next Monday at 06:00 on the club's clock: a whole week of the seed lies ahead of it.
        /// </summary>
        private static DateTime Monday
        {
            get
            {
                var today = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, Club).Date;
                // (DayOfWeek + 6) % 7 is the number of days since Monday (Monday 0, Sunday 6), and
                // 7 minus that is the number of days to the next Monday. On a Wednesday, (3 + 6) %
                // 7 = 2 gives +5 days; on a Monday it gives +7, a full week ahead.
                return today.AddDays(7 - ((int)today.DayOfWeek + 6) % 7).AddHours(6);
            }
        }

        [Fact]
        public void TheClubScheduleShowsTheWeekByDayPageByPageAndMovesByWeeks()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                lock (state)
                {
                    // Adds 21 classes every 30 minutes from 13:00 to 23:00 on Monday, club time,
                    // so the week has more than 20 rows to show.
                    for (var i = 0; i < 21; i++)
                        state.AddOccurrence(new JObject { ["service_id"] = 3, ["trainer_id"] = 3, ["location_id"] = 1 }, Utc(Monday.AddHours(7).AddMinutes(i * 30)), 1, false);
                }
                // The app clock is put at Monday 06:00, so this week is the app's current week.
                LogIn(app, Monday);

                app.Run("tap Timetable");
                // Location 1 is where this member's list starts without a profile default.
                var expected = Classes(state, Monday, Monday.Date.AddDays(7), 1);
                Assert.True(expected.Count > 20);
                var screen = WaitForList(app, expected);
                Assert.Equal(expected, Rows(screen));
                Assert.Contains($"Week of {Monday:dd/MM/yyyy}", screen);
                // Each day heading appears exactly when at least one expected row falls on that
                // day; the trailing newline makes the match a whole heading line.
                foreach (var day in Enumerable.Range(0, 7).Select(d => Monday.Date.AddDays(d).ToString("dddd d MMMM", English)))
                    Assert.Equal(expected.Any(c => c.StartsWith(day)), screen.Contains("- " + day + "\n"));

                // Next moves one week on, and Previous returns to the first week's rows.
                app.Run("tap StackLayoutPeriodViewButtonNextPeriod");
                var next = Classes(state, Monday.Date.AddDays(7), Monday.Date.AddDays(14), 1);
                Assert.Equal(next, Rows(WaitForList(app, next)));

                app.Run("tap StackLayoutPeriodViewButtonPreviousPeriod");
                Assert.Equal(expected, Rows(WaitForList(app, expected)));

                app.Run("tap StackLayoutPeriodViewButtonNextPeriod");
                WaitForList(app, next);
                app.Run("tap StackLayoutPeriodViewButtonNextPeriod");
                // The third week has no seeded classes, so the empty message shows; Today then
                // jumps back to the current week.
                Assert.Empty(Classes(state, Monday.Date.AddDays(14), Monday.Date.AddDays(21), 1));
                app.WaitFor("There are no classes to show.");

                app.Run("tap Today");
                Assert.Equal(expected, Rows(WaitForList(app, expected)));
            }
        }

        [Theory]
        [InlineData("anna@garlezo.test", "anna-pass-1", 2)]
        [InlineData("leo@garlezo.test", "leo-pass-3", 1)]
        public void TheScheduleStartsAtTheProfilesDefaultLocationElseTheHomeOne(string email, string password, long location)
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                lock (state)
                    state.Rows("members").First(m => (string)m["email"] == "anna@garlezo.test")["default_location_id"] = 2;
                LogIn(app, Monday, email, password);

                app.Run("tap Timetable");
                var expected = Classes(state, Monday, Monday.Date.AddDays(7), location);
                Assert.Equal(expected, Rows(WaitForList(app, expected)));
            }
        }

        [Fact]
        public void TheRollersSwitchWhomTheListIsForAndTheLocation()
        {
            using (var app = new RunningApp())
            {
                LogIn(app, Monday);
                app.Run("tap Timetable");
                // The first list is for the logged-in member, who has a booking this week.
                Assert.Contains("Booked", WaitForRows(app, 1));

                // The client roller switches the list to a linked person; the roller's label
                // changes and the Booked marker is gone.
                app.Run("tap AB");
                var screen = app.Run("tap Leo Berg");
                Assert.Contains("<LB>", screen);
                Assert.DoesNotContain("Booked", screen);

                // The location roller switches to location 2, and the list then matches that
                // location's classes.
                app.Run("tap GC");
                app.Run("tap Garlezo Noord");
                var expected = Classes(app.Server.State, Monday, Monday.Date.AddDays(7), 2);
                Assert.Equal(expected, Rows(WaitForList(app, expected)));
                Assert.Contains("<GN>", app.Device.Screen);
            }
        }

        [Fact]
        public void WithoutTheProgressiveBarTheToolbarSwitchesTheClientAndTheCategory()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                // Adds a second service category to the timetable section of the app
                // configuration, so the category control has somewhere to go.
                lock (state)
                    ((JArray)state.Data["mobile_application"]["sections"].First(s => (string)s["section"] == "timetable")["service_categories"])
                        .Add(JObject.Parse("{ 'id': 2, 'name': 'Personal training', 'name_in_member_app': 'Personal training' }"));
                LogIn(app, Monday);
                // A static flag that later tests share, so the finally block puts it back even
                // when an assert fails.
                UIConfig.IsProgressiveBottomBar = false;
                try
                {
                    app.Run("tap Timetable");
                    Assert.Contains("Booked", WaitForRows(app, 1));

                    // Without that bar, the Right toolbar item picks the client and the Left one
                    // picks the category; the new category has no classes.
                    app.Run("tap Right");
                    var screen = app.Run("tap Leo Berg");
                    Assert.Contains("\nLeo Berg\n<#Right>", screen);
                    Assert.DoesNotContain("Booked", screen);

                    app.Run("tap Left");
                    Assert.Contains("== Personal training ==", app.Run("tap Personal training"));
                    app.WaitFor("There are no classes to show.");
                }
                finally
                {
                    UIConfig.IsProgressiveBottomBar = true;
                }
            }
        }

        [Fact]
        public void TheClassPageShowsTheClassAndBooksIt()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                // 06:00 plus 15 h 5 min gives 21:05 club time, which is the row tapped below.
                var yoga = AddClass(state, Monday.AddHours(15).AddMinutes(5));
                LogIn(app, Monday);
                app.Run("tap Timetable");
                WaitForRows(app, 1);

                var screen = app.Run("tap 21:05");
                // The page shows the date and time, the location, the duration, the capacity of 12
                // from AddClass, the description and a Book button.
                Assert.Contains(Monday.AddHours(15).AddMinutes(5).ToString("dddd d MMMM, HH:mm", English) + "\nat Garlezo Centrum\n60 min\nGroup size 12\nBring a mat.\n<Book>", screen);

                // Credits adds up the member's used credits; booking raises it by one and
                // cancelling gives that one back.
                var credits = Credits(state, 1);
                app.Run("tap Book");
                app.WaitFor("<Cancel>");
                lock (state)
                    Assert.Equal(new long[] { 1 }, yoga["attendees"].Values<long>());
                Assert.Equal(credits + 1, Credits(state, 1));
                // The app's own preferences are read on the UI loop, and the single booking has
                // raised BookingCount to 1.
                Assert.Equal(1, app.Device.Loop.Invoke(() => ((BasePreferencesService)Resolver.Resolve<PreferencesService>()).RateMeSettings.BookingCount));

                app.Run("tap Cancel");
                app.WaitFor("<Book>");
                lock (state)
                    Assert.Empty(yoga["attendees"]);
                Assert.Equal(credits, Credits(state, 1));
            }
        }

        [Fact]
        public void APastClassOffersNothingAndBookingOpensWhenTheCountdownEnds()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                var now = DateTime.UtcNow;
                // One class started 30 seconds ago and one starts in an hour; the member is made
                // an attendee of the past one.
                var past = AddClass(state, TimeZoneInfo.ConvertTimeFromUtc(now.AddSeconds(-30), Club));
                var soon = AddClass(state, TimeZoneInfo.ConvertTimeFromUtc(now.AddHours(1), Club));
                lock (state)
                    past["attendees"] = new JArray(1);
                LogIn(app, TimeZoneInfo.ConvertTimeFromUtc(now, Club).Date);

                app.Run("menu");
                app.Run("tap Timetable");
                app.Run("tap My schedule");
                WaitForRows(app, 1);
                app.Run("tap Yoga Flow at");
                // The past class's page offers no Cancel, even though the member attended.
                Assert.DoesNotContain("<Cancel>", app.WaitFor("Bring a mat."));

                app.Run("back");
                app.Run("back");
                var time = TimeZoneInfo.ConvertTimeFromUtc((DateTime)soon["starts_at"], Club);
                // Moves the app clock to the day of the upcoming class, so the timetable lists it.
                app.Run($"backdoor setClock {time:yyyy-MM-dd}");
                app.Run("tap Timetable");
                WaitForRows(app, 1);
                lock (state)
                {
                    // The start is pushed to just over an hour ahead, with one hour of advance
                    // booking, so booking opens in about four seconds.
                    soon["starts_at"] = DateTime.UtcNow.AddHours(1).AddSeconds(4);
                    soon["book_in_advance_hours"] = 1;
                }
                app.Run($"tap {time:HH:mm}");
                // The countdown shows zero minutes and under ten seconds, and Book then appears
                // within the ten seconds waited.
                Assert.Contains("Booking opens in 00m 0", app.WaitFor("Booking opens in"));
                app.WaitFor("<Book>", 10);
            }
        }

        [Fact]
        public void AFullClassPutsTheMemberOnTheWaitListWithThePlaceAndLeavingTakesThemOff()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                // Capacity 1; client 4 takes the only place after the page has loaded, so the page
                // still offers Book.
                var spin = AddClass(state, Monday.AddHours(15).AddMinutes(5), 1);
                LogIn(app, Monday);
                app.Run("tap Timetable");
                WaitForRows(app, 1);
                app.Run("tap 21:05");
                lock (state)
                    ((JArray)spin["attendees"]).Add(4);

                app.Run("tap Book");
                // The server puts the member on the wait list, and the alert reports the capacity
                // and the member's place in line.
                Assert.Contains("[alert] Added to the wait list\nThe class is full (1 places). You are number 2 in line.", app.WaitFor("[alert]"));
                app.Run("tap OK");
                app.WaitFor("<Leave wait list>");
                lock (state)
                    Assert.Equal(new long[] { 1 }, spin["waiting"].Values<long>());

                // Leaving empties the server's wait list, and the page then offers Join wait list.
                app.Run("tap Leave wait list");
                app.WaitFor("<Join wait list>");
                lock (state)
                    Assert.Empty(spin["waiting"]);
            }
        }

        [Fact]
        public void ALateCancelAsksFirstAndKeepsTheCreditAndAnInvitationCanBeDeclined()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                var soon = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow.AddHours(2), Club);
                // Keeps the hour of the time two hours from now and sets the minutes to 7,
                // dropping the seconds. For example, 14:38 becomes 14:07, so the class is roughly
                // one to two hours ahead.
                soon = soon.Date.AddHours(soon.Hour).AddMinutes(7);
                var late = AddClass(state, soon);
                var invited = AddClass(state, soon.AddMinutes(30));
                lock (state)
                {
                    // The member is booked into the first class and invited (requested) to the
                    // second one.
                    state.Book(late, 1);
                    ((JArray)invited["requested"]).Add(1);
                }
                // Read after the booking, so the check below shows that the late cancel does not
                // return the credit.
                var credits = Credits(state, 1);
                LogIn(app, soon.Date);
                app.Run("tap Timetable");
                WaitForRows(app, 1);

                app.Run($"tap {soon:HH:mm}");
                app.Run("tap Late cancel");
                Assert.Contains("It is too late to cancel for free.", app.WaitFor("[alert]"));
                // Cancel on the warning keeps the booking; the second try is confirmed with OK and
                // removes the member.
                app.Run("tap Cancel");
                app.WaitFor("<Late cancel>");
                app.Run("tap Late cancel");
                app.WaitFor("[alert]");
                app.Run("tap OK");
                app.WaitFor("<Book>");
                lock (state)
                    Assert.Empty(late["attendees"]);
                Assert.Equal(credits, Credits(state, 1));

                app.Run("back");
                app.Run($"tap {soon.AddMinutes(30):HH:mm}");
                // Decline takes the member off the requested list, and the page then offers Book.
                app.Run("tap Decline");
                app.WaitFor("<Book>");
                lock (state)
                    Assert.Empty(invited["requested"]);
            }
        }

        [Fact]
        public void ARoomMapClassBooksThePickedSpotAndTooFewCreditsOffersTheCategorysPackages()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                // Capacity 5 with two spots; Mat 1 is already held by client 4, so only Mat 2 is
                // listed to pick.
                var spin = AddClass(state, Monday.AddHours(15).AddMinutes(5), 5);
                var plain = AddClass(state, Monday.AddHours(15).AddMinutes(35));
                lock (state)
                    spin["spots"] = JArray.Parse("[{ 'id': 1, 'name': 'Mat 1', 'client_id': 4 }, { 'id': 2, 'name': 'Mat 2' }]");
                LogIn(app, Monday);
                app.Run("tap Timetable");
                WaitForRows(app, 1);
                app.Run("tap 21:05");

                var screen = app.Run("tap Book");
                Assert.Contains("- Mat 2", screen);
                Assert.DoesNotContain("Mat 1", screen);
                app.Run("tap Mat 2");
                app.Run("tap Book");
                app.WaitFor("<Cancel>");
                lock (state)
                {
                    Assert.Equal(new long[] { 1 }, spin["attendees"].Values<long>());
                    // Spot index 1 is Mat 2, which now belongs to the member.
                    Assert.Equal(1, (long)spin["spots"][1]["client_id"]);
                }

                app.Run("back");
                app.Run("tap 21:35");
                // The second class is booked for the linked person, who lacks credits; Buy leads
                // to the packages of that class's category.
                app.Run("tap AB");
                app.Run("tap Leo Berg");
                app.Run("tap Book");
                app.WaitFor("[alert] Can't book");
                app.Run("tap Buy");
                Assert.Contains("- 10 Class Pass", app.WaitFor("== Classes =="));
                lock (state)
                    Assert.Empty(plain["attendees"]);
            }
        }

        [Fact]
        public async Task AnAppointmentGoesIntoTheCalendarWithAReminder()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                JObject session;
                lock (state)
                {
                    // An individual appointment at 14:00 club time (Monday 06:00 plus 8 h), with
                    // the member attending.
                    session = state.AddOccurrence(new JObject { ["service_id"] = 4, ["trainer_id"] = 3, ["location_id"] = 1 }, Utc(Monday.AddHours(8)), 1, true);
                    ((JArray)session["attendees"]).Add(1);
                }
                LogIn(app, Monday);
                app.Run("menu");
                app.Run("tap Timetable");
                app.Run("tap My schedule");
                WaitForRows(app, 1);
                app.Run("tap Personal Training at");

                // Creating a new calendar asks for its name in a prompt, and "Gym" is typed there.
                app.Run("tap Add to calendar");
                app.Run("tap Create a new calendar");
                app.Run("type prompt Gym");
                app.Run("tap Done");
                Assert.Contains("[alert] The class was added to your calendar \"Gym\"", app.WaitFor("[alert]"));

                // The calendars plugin is queried directly. Exactly one calendar and one event
                // must exist, with the server's times in UTC and a single one-hour reminder.
                var calendar = (await CrossCalendars.Current.GetCalendarsAsync()).Single();
                var added = (await CrossCalendars.Current.GetEventsAsync(calendar, DateTime.MinValue, DateTime.MaxValue)).Single();
                Assert.Equal("Gym", calendar.Name);
                Assert.Equal("Personal Training at Garlezo Centrum", added.Name);
                Assert.Equal((DateTime)session["starts_at"], added.Start.ToUniversalTime());
                Assert.Equal((DateTime)session["ends_at"], added.End.ToUniversalTime());
                Assert.Equal(TimeSpan.FromHours(1), added.Reminders.Single().TimeBefore);
            }
        }

        [Fact]
        public void MyScheduleListsTheWeeksBookingsAndWaitsOfTheLinkedClientAndDropsOneLeft()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                var full = AddClass(state, Monday.AddHours(15).AddMinutes(5), 1);
                lock (state)
                {
                    // Another client holds the only place, and the wait list has client 2 and then
                    // the member.
                    full["attendees"] = new JArray(4);
                    full["waiting"] = new JArray(2, 1);
                }
                LogIn(app, Monday);
                app.Run("menu");
                app.Run("tap Timetable");
                app.Run("tap My schedule");

                // The rows the member attends or waits for, at any location and whether individual
                // or not.
                Func<JObject, bool> annas = o => o["attendees"].Concat(o["waiting"]).Values<long>().Contains(1);
                var expected = Classes(state, Monday, Monday.Date.AddDays(7), annas);
                var screen = WaitForList(app, expected);
                Assert.Equal(expected, Rows(screen));
                Assert.Contains("Booked", screen);
                Assert.Contains("2 on Wait List", screen);

                // Swiping the row offers Leave. The expected list is then rebuilt from the changed
                // state, and client 2 stays on the wait list.
                app.Run("swipe 21:05");
                app.Run("tap Leave");
                expected = Classes(state, Monday, Monday.Date.AddDays(7), annas);
                Assert.Equal(expected, Rows(WaitForList(app, expected)));
                Assert.DoesNotContain("21:05", app.Device.Screen);
                lock (state)
                    Assert.Equal(new long[] { 2 }, full["waiting"].Values<long>());

                // Switching to the linked person shows none of the member's bookings.
                app.Run("tap AB");
                app.Run("tap Leo Berg");
                Assert.DoesNotContain("Booked", app.Device.Screen);
            }
        }

        [Fact]
        public void ATrainersFreeSlotsListByDayAndBookingOneMakesTheAppointment()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                lock (state)
                    state.Grant(state.Add("client_service_packages", new JObject { ["client_id"] = 1, ["service_package_id"] = 3, ["assigned_at"] = DateTime.UtcNow }));
                LogIn(app, Monday);
                app.Run("menu");
                app.Run("tap Trainers");
                app.Run("tap Personal training");
                app.Run("tap Sara Jansen");
                app.WaitFor("Qualifications");
                app.Run("tap Book");
                app.WaitFor("- Personal Training");
                app.Run("tap Personal Training");
                // Waiting for the seventh day's heading makes sure the whole week of slots has
                // loaded.
                var screen = app.WaitFor($"- {Monday.AddDays(6).ToString("dddd d MMMM", English)}\n");

                // Row 2 holds the trainer's from and till times of day. A from of "09:00" and a
                // till of "17:00" would give a first slot of 09:00 - 10:00 and a last slot of
                // 16:00 - 17:00.
                var activity = state.Row("trainer_activities", 2);
                var first = Slot(Monday.Date, (string)activity["from"]);
                var last = Slot(Monday.Date, (string)activity["till"]).AddHours(-1);
                // Every day's heading is followed directly by its first one-hour slot.
                foreach (var day in Enumerable.Range(0, 7).Select(d => Monday.Date.AddDays(d)))
                    Assert.Contains($"- {day.ToString("dddd d MMMM", English)}\n- {Slot(day, (string)activity["from"]):HH:mm} - ", screen);
                // Monday's last slot ends at till and is followed by Tuesday's heading.
                Assert.Contains($"- {last:HH:mm} - {last.AddHours(1):HH:mm}\n- {Monday.AddDays(1).ToString("dddd d MMMM", English)}", screen);

                app.Run($"tap {first:HH:mm} - {first.AddHours(1):HH:mm}");
                app.Run("tap Book with SJ");
                Assert.Contains("[alert] Booked", app.WaitFor("[alert]"));
                app.Run("tap OK");
                Assert.Contains("Personal Training at Garlezo Centrum", WaitForRows(app, 1));
                lock (state)
                {
                    // The only individual occurrence is the one just made; it starts at the first
                    // slot in UTC, with the member attending.
                    var booked = state.Rows("occurrences").Single(o => (bool)o["individual"]);
                    Assert.Equal(Utc(first), (DateTime)booked["starts_at"]);
                    Assert.Equal(new long[] { 1 }, booked["attendees"].Values<long>());
                }
            }
        }

        [Fact]
        public void AUsedUpSubscriptionLeadsToTheTrainersPackagesAndAServicesSlotsMergeWhenTheyTouch()
        {
            using (var app = new RunningApp())
            {
                var state = app.Server.State;
                lock (state)
                {
                    // A subscription with a single credit for service 4, granted with that credit
                    // already used, so booking through it fails.
                    var monthly = state.Add("service_packages", JObject.Parse("{ 'name': 'PT Monthly', 'subscribable': true, 'credits': 1, 'expires_in': 30, 'service_package_services': [ { 'service': { 'id': 4 } } ] }"));
                    state.Grant(state.Add("client_service_packages", new JObject { ["client_id"] = 1, ["service_package_id"] = monthly["id"], ["assigned_at"] = DateTime.UtcNow, ["used_credits"] = 1 }));
                }
                LogIn(app, Monday);
                app.Run("menu");
                app.Run("tap Trainers");
                app.Run("tap Personal training");
                app.Run("tap Sara Jansen");
                app.WaitFor("Qualifications");
                app.Run("tap Book");
                app.WaitFor("- Personal Training");
                app.Run("tap Personal Training");
                var first = Slot(Monday.Date, (string)state.Row("trainer_activities", 2)["from"]);
                app.WaitFor($"{first:HH:mm} - {first.AddHours(1):HH:mm}");
                app.Run($"tap {first:HH:mm} - {first.AddHours(1):HH:mm}");

                app.Run("tap Book with SJ");
                app.WaitFor("[alert] Booking failed");
                app.Run("tap Buy");
                // Buy leads to the trainer's packages, with a search already filled in for the
                // service.
                Assert.Contains("[Search memberships: Personal Training]", app.WaitFor("== Sara's packages =="));

                // TimeslotsPage is pushed straight onto the detail navigation, on the UI loop, for
                // service 4 with a one-hour duration.
                var navigation = app.Device.Loop.Invoke(() => ((FlyoutPage)Application.Current.MainPage).Detail.Navigation);
                app.Device.Loop.Invoke(() => new PushNavigationCommand<TimeslotsPage>(navigation, page =>
                    page.Service = new Service.Show { Id = 4, ServiceTitle = "Personal Training", DurationInHours = 1 }).Execute(null));
                var till = Slot(Monday.Date, (string)state.Row("trainer_activities", 2)["till"]);
                // Without a trainer fixed, slots that touch merge into one range from the first
                // from to till, followed by the next day's heading.
                app.WaitFor($"- {first:HH:mm} - {till:HH:mm}\n- {Monday.AddDays(1).ToString("dddd d MMMM", English)}");

                app.Run($"tap {first:HH:mm} - {till:HH:mm}");
                // Sets the start time to 10 minutes past the first slot; the page wants steps of
                // 15 minutes, so Find trainers shows the error.
                app.Device.Loop.Invoke(() => ((BookTimeslotPage)navigation.NavigationStack.Last()).EmbeddedFrom.Time = first.TimeOfDay.Add(TimeSpan.FromMinutes(10)));
                app.Run("tap Find trainers");
                Assert.Contains("Please choose a time in steps of 15 minutes.", app.WaitFor("[alert] Error"));
            }
        }

        private static void LogIn(RunningApp app, DateTime clock, string email = "anna@garlezo.test", string password = "anna-pass-1")
        {
            // Expects the start screen of a fresh app; the clock is set only after the welcome
            // screen, so the login itself runs on the real time.
            app.WaitFor("<Get started>");
            app.Run("tap Get started");
            app.Run("type LoginEntryId " + email);
            app.Run("type PassEntryId " + password);
            app.Run("tap Log in");
            app.WaitFor("Welcome");
            app.Run($"backdoor setClock {clock:yyyy-MM-dd HH:mm}");
        }

        /// <summary>
        /// Takes the unspecified-kind club times that ConvertTimeFromUtc and Monday produce, and
        /// reads them as Europe/Amsterdam time.
        /// </summary>
        private static DateTime Utc(DateTime clubTime) => TimeZoneInfo.ConvertTimeToUtc(clubTime, Club);

        /// <summary>
        /// A trainer's working time of the seed (on the club's clock) on a day.
        /// </summary>
        private static DateTime Slot(DateTime day, string time) => day + TimeSpan.Parse(time);

        /// <summary>
        /// Every added class is service 1 with trainer 1 at location 1, and it is not individual; a
        /// capacity of 12 shows as the group size.
        /// </summary>
        private static JObject AddClass(ClubState state, DateTime clubTime, long capacity = 12)
        {
            lock (state)
                return state.AddOccurrence(new JObject { ["service_id"] = 1, ["trainer_id"] = 1, ["location_id"] = 1 }, Utc(clubTime), capacity, false);
        }

        /// <summary>
        /// Total used credits over all of a client's packages; callers compare it before and after
        /// an action.
        /// </summary>
        private static long Credits(ClubState state, long client)
        {
            lock (state)
                return state.Rows("client_service_packages").Where(p => (long)p["client_id"] == client).Sum(p => (long)p["used_credits"]);
        }

        /// <summary>
        /// The club's group classes from since till till (club time) at a location, as the list
        /// shows them: the day, the time, then the class and where.
        /// </summary>
        private static List<string> Classes(ClubState state, DateTime since, DateTime till, long location)
        {
            // Only group classes, because individual appointments are left out.
            return Classes(state, since, till, o => (long)o["location_id"] == location && !(bool)o["individual"]);
        }

        private static List<string> Classes(ClubState state, DateTime since, DateTime till, Func<JObject, bool> which)
        {
            lock (state)
            {
                // Filters on the half-open window [since, till) in UTC. Each row is formatted in
                // English as the day, the time and a space, then the service title, " at " and the
                // location name, which is the shape Rows builds.
                return state.Rows("occurrences")
                    .Where(o => (DateTime)o["starts_at"] >= Utc(since) && (DateTime)o["starts_at"] < Utc(till) && which(o))
                    .OrderBy(o => (DateTime)o["starts_at"])
                    .Select(o => TimeZoneInfo.ConvertTimeFromUtc((DateTime)o["starts_at"], Club).ToString("dddd d MMMM HH:mm ", English)
                        + state.Row("services", (long)o["service_id"])["service_title"] + " at " + state.Row("locations", (long)o["location_id"])["name"])
                    .ToList();
            }
        }

        /// <summary>
        /// The list's rows as Classes writes them, read from the screen.
        /// </summary>
        private static List<string> Rows(string screen)
        {
            // A "- " line that parses as a time becomes the pending time, and any other "- " line
            // is a day heading. The next plain line after a time completes a row. For example, "-
            // Monday 3 June", "- 07:00" and then line L give "Monday 3 June 07:00 L".
            var rows = new List<string>();
            string day = null;
            string time = null;
            foreach (var line in screen.Split('\n'))
            {
                // TimeSpan.TryParse is what tells a time line from a day heading.
                if (line.StartsWith("- ") && TimeSpan.TryParse(line.Substring(2), out _))
                    time = line.Substring(2);
                else if (line.StartsWith("- "))
                    day = line.Substring(2);
                else if (time != null)
                {
                    rows.Add($"{day} {time} {line}");
                    // Cleared so that each time is paired with only one following line, and plain
                    // lines with no time before them are skipped.
                    time = null;
                }
            }
            return rows;
        }

        private static string WaitForRows(RunningApp app, int count)
        {
            // Polls up to 150 times at 100 ms, about 15 seconds. It then returns the screen even
            // when fewer rows are showing, and callers assert on that.
            for (var i = 0; i < 150 && Rows(app.Device.Screen).Count < count; i++)
                Thread.Sleep(100);
            return app.Device.Screen;
        }

        /// <summary>
        /// Waits until the list shows the rows and has stopped loading more.
        /// </summary>
        private static string WaitForList(RunningApp app, List<string> rows)
        {
            string screen;
            // Also waits for "(loading)" to disappear, so a list still fetching more rows is not
            // taken as final; after about 15 seconds it returns whatever is showing.
            for (var i = 0; i < 150 && (!Rows(screen = app.Device.Screen).SequenceEqual(rows) || screen.Contains("(loading)")); i++)
                Thread.Sleep(100);
            return app.Device.Screen;
        }
    }
}
