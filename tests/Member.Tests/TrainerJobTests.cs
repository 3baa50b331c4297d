/*
 * Tests the trainer and service features as a signed-in member. Each test gets its own app from
 * SignedIn and disposes it through using. The test drives the screen with Run and WaitFor text
 * commands. It then checks both the rendered text and the rows kept in the server's ClubState.
 * Change seeds or edits that state under a lock before the screens that read it are opened.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// Services, trainers, what trainers offer, booking a trainer and feedback, driven as a member
    /// does on the text screen.
    /// </summary>
    [Collection("App")]
    public class TrainerJobTests
    {
        /// <summary>
        /// Walks the start, login and greeting screens and ends on the menu. The caller owns the
        /// returned app and must dispose it.
        /// </summary>
        private static RunningApp SignedIn()
        {
            var app = new RunningApp();
            app.WaitFor("<Get started>");
            app.Run("tap Get started");
            app.Run("type LoginEntryId anna@garlezo.test");
            app.Run("type PassEntryId anna-pass-1");
            app.Run("tap Log in");
            app.WaitFor("Welcome");
            app.Run("menu");
            return app;
        }

        private static void Change(RunningApp app, System.Action<ClubState> change)
        {
            // Locks on the state object itself, so the edit does not interleave with other code
            // that locks the same object.
            lock (app.Server.State)
                change(app.Server.State);
        }

        [Fact]
        public void ServicesListByNameStarredAndSearchOpenAServiceAndItsClasses()
        {
            using (var app = SignedIn())
            {
                // Stars service 1 for user 1. The star toggle further down narrows the list to
                // starred services only.
                Change(app, s => s.Add("stars", new JObject { ["user_id"] = 1, ["type"] = "Service", ["starrable_id"] = 1 }));

                // Services are listed by name.
                Assert.Contains("- HIIT Express\n- Spinning\n- Yoga Flow\n", app.Run("tap Classes"));
                var screen = app.Run("tap Spinning");
                Assert.Contains("45 Mins\nGroup size 10\nBring a towel.\n<Book>", screen);
                app.Run("tap Book");
                // Moves the booking schedule on by one week, where the class occurrence is
                // expected.
                app.Run("tap StackLayoutPeriodViewButtonNextPeriod");
                Assert.Contains("Spinning at Garlezo", app.WaitFor("Tom Bakker"));
                app.Run("back");
                app.Run("back");

                // After the star filter is applied, only the starred service remains in the list.
                app.Run("tap ToolbarStarButton");
                Assert.DoesNotContain("HIIT Express", app.WaitFor("[Search classes: ]\n- Yoga Flow\n"));
                // A second tap turns the star filter off. The search then narrows by text, and
                // lowercase "spin" still matches.
                app.Run("tap ToolbarStarButton");
                app.Run("type Search classes spin");
                Assert.DoesNotContain("Yoga Flow", app.WaitFor("[Search classes: spin]\n- Spinning\n"));
            }
        }

        [Fact]
        public void TrainersListBySearchOpensTheOneFoundWithItsPackages()
        {
            using (var app = SignedIn())
            {
                app.Run("tap Trainers");
                Assert.Contains("- Mira Vos\n- Sara Jansen\n", app.Run("tap Personal training"));

                // A search that matches one trainer opens that trainer's profile directly, without
                // a list.
                app.Run("type Search trainers sara");
                Assert.Contains("Sara Jansen\nBiography\nShort, hard, effective.", app.WaitFor("Short, hard, effective."));

                Assert.Contains("- PT Session", app.Run("tap Packages"));
            }
        }

        [Fact]
        public void TrainerActivitiesOpenTheScheduleOfAClassOrTheTimeslotsOfAOneToOne()
        {
            using (var app = SignedIn())
            {
                app.Run("tap Trainers");
                app.Run("tap Group classes");
                app.Run("tap Mira Vos");
                // Booking from a trainer lists the activities that trainer offers.
                var screen = app.Run("tap Book");
                Assert.Contains("Train with Mira", screen);
                Assert.Contains("- HIIT Express\n- Yoga Flow\n", screen);

                app.Run("tap Yoga Flow");
                app.Run("tap StackLayoutPeriodViewButtonNextPeriod");
                // The next week's schedule is limited to this trainer's class, so other services
                // do not appear.
                screen = app.WaitFor("Mira Vos");
                Assert.Contains("Yoga Flow at Garlezo Centrum\nMira Vos", screen);
                Assert.DoesNotContain("Spinning", screen);

                app.Run("back");
                // A one-to-one service opens its own page instead of the trainer's class schedule.
                Assert.StartsWith("== HIIT Express ==", app.Run("tap HIIT Express"));
            }
        }

        /// <summary>
        /// A one-to-one service's slots are shared by its trainers: the member picks a time, then
        /// one of the trainers free then, and books them.
        /// </summary>
        private static string PickTrainerFor(RunningApp app)
        {
            app.Run("tap Classes");
            app.Run("tap HIIT Express");
            app.Run("tap Book");
            app.Run("tap StackLayoutPeriodViewButtonNextPeriod");
            // Waits for any time range, then taps the first "hh:mm - hh:mm" slot found on the
            // screen.
            app.Run("tap " + Regex.Match(app.WaitFor(" - "), @"\d\d:\d\d - \d\d:\d\d").Value);
            return app.Run("tap Find trainers");
        }

        [Fact]
        public void BookingATrainerFromASlotWithoutOne()
        {
            using (var app = SignedIn())
            {
                var screen = PickTrainerFor(app);
                // With no existing bookings, both trainers are free at that slot.
                Assert.Contains("- Sara Jansen\n- Mira Vos\n", screen);

                app.Run("tap Mira Vos");
                screen = app.Run("tap BOOK");
                Assert.Contains("[alert] Booked", screen);
                Assert.Contains("== My schedule ==", app.Run("tap OK"));

                var booked = app.Server.State.Rows("occurrences").Single(o => (bool)o["individual"]);
                // Exactly one individual occurrence exists. It has trainer 1, service 3 and a
                // single attendee, user 1, and package 1 now shows 3 used credits.
                Assert.Equal(new long[] { 1, 3, 1 }, new[] { (long)booked["trainer_id"], (long)booked["service_id"], booked["attendees"].Single().Value<long>() });
                Assert.Equal(3, (long)app.Server.State.Row("client_service_packages", 1)["used_credits"]);
            }
        }

        [Theory]
        [InlineData("Buy", "[Search memberships: HIIT Express]\n- 10 Class Pass")]
        [InlineData("OK", "- Sara Jansen")]
        public void TooFewCreditsOfferTheTrainersPackagesOrBackToTrainers(string answer, string shown)
        {
            using (var app = SignedIn())
            {
                // The offset 7 - (dow + 6) % 7 counts the days to next Monday. (dow + 6) % 7 is
                // days since Monday, so on a Wednesday, dow 3 gives 7 - 2 = 5 days ahead. Setting
                // used credits to 10 leaves the package short for the booking.
                Change(app, s =>
                {
                    s.Row("client_service_packages", 1)["used_credits"] = 10;
                    // Mira has a session when next week's first slot starts, so only Sara is free then.
                    s.AddOccurrence(s.Row("trainer_activities", 5), s.At(7 - ((int)s.Today.DayOfWeek + 6) % 7, "16:00"), 1, true);
                });
                var screen = PickTrainerFor(app);
                Assert.DoesNotContain("Mira Vos", screen);

                app.Run("tap Sara Jansen");
                screen = app.Run("tap BOOK");
                // The failed booking offers Buy or OK. Buy opens the memberships search filled
                // with the service name, and OK returns to the trainer list.
                Assert.Contains("[alert] Booking failed", screen);
                Assert.Contains("<Buy> <OK>", screen);
                app.Run("tap " + answer);
                app.WaitFor(shown);
                // Either way, no individual occurrence with an attendee is stored.
                Assert.DoesNotContain(app.Server.State.Rows("occurrences"), o => (bool)o["individual"] && o["attendees"].Any());
            }
        }

        [Fact]
        public void FeedbackToATrainerIsKeptByTheClub()
        {
            using (var app = SignedIn())
            {
                app.Run("tap Trainers");
                app.Run("tap Personal training");
                app.Run("tap Mira Vos");
                Assert.Contains("Mira Vos\n[TextEditor: ]", app.Run("tap Message"));
                // Sending an empty message stores no feedback row.
                app.Run("tap Send");
                Assert.Empty(app.Server.State.Rows("feedbacks"));

                app.Run("type TextEditor Loved the flow today");
                Assert.Contains("[alert] Saved", app.Run("tap Send"));
                Assert.Contains("<Packages>", app.Run("tap OK"));

                var kept = app.Server.State.Rows("feedbacks").Single();
                // The feedback row keeps the member, the trainer and the typed text.
                Assert.Equal((1L, 1L, "Loved the flow today"), ((long)kept["user_id"], (long)kept["trainer_id"], (string)kept["text"]));
            }
        }
    }
}
