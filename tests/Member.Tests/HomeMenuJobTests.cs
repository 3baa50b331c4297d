/*
 * Starts the app with RunningApp against its club server and drives it with text commands such as
 * tap, type, back, menu, intent and backdoor, checking the screen text each command returns.
 * SignIn walks through the start and login pages and waits for given text. Until polls a condition
 * for about ten seconds, and Handle registers a recording URL handler in the app's container.
 * Calls into app services go through the device loop's Invoke, and some tests lock the server
 * state while changing it. Captured console streams are used to check push, launcher, analytics
 * and crash lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Views;
using Android.Webkit;
using App.Platform.Droid.CustomRenderers;
using App.Platform.Forms;
using App.Platform.Ioc;
using App.Platform.Providers;
using App.Platform.Services;
using Newtonsoft.Json.Linq;
using Server;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// The home page, the menu, the back key, links into the app, the test backdoors, push,
    /// analytics and stats, driven as a user and test tooling drive them.
    /// </summary>
    [Collection("App")]
    public class HomeMenuJobTests
    {
        [Fact]
        public void HomeShowsTheMemberAndNextSessionAndSavesAPhoto()
        {
            using (var app = new RunningApp())
            {
                // Picks the member's next session, the earliest future occurrence that lists
                // member 1 among its attendees; sign-in then waits until its service title is on
                // the screen.
                var next = app.Server.State.Rows("occurrences")
                    .Where(o => o["attendees"].Values<long>().Contains(1) && (DateTime)o["starts_at"] > DateTime.UtcNow)
                    .OrderBy(o => (DateTime)o["starts_at"]).First();
                var screen = SignIn(app, "anna@garlezo.test anna-pass-1", (string)app.Server.State.Row("services", (long)next["service_id"])["service_title"]);
                Assert.Contains("Welcome\nAnna Berg", screen);
                // Angle brackets mark a tappable element in the screen text, here the scan element
                // in the toolbar.
                Assert.Contains("<#ToolbarLayoutScanElement>", screen);

                app.Run("tap ProfileImageId");
                app.Run("tap Take a photo");
                var me = app.Server.State.Row("members", 1);
                // The photo reaches the server in the background, so the test polls until the
                // member's image becomes a string.
                Until(() => me["image"]?.Type == JTokenType.String);
                var upload = app.Server.State.Rows("uploads").Single();
                // The image URL is built from the new upload's id, and the upload holds exactly
                // the bytes of the camera file saved under the data directory.
                Assert.Equal($"https://garlezo.example/uploads/{upload["id"]}.png", (string)me["image"]);
                var taken = Directory.GetFiles(Environment.GetEnvironmentVariable("APP_DATA_DIR"), "camera_*.png", SearchOption.AllDirectories).Single();
                Assert.Equal(File.ReadAllBytes(taken), (byte[])upload["data"]);
                // Only the profile image changed; the cover photo stays null.
                Assert.Null((string)me["cover_photo"]);

                // Once an image is set, the image picker offers to remove it.
                Assert.Contains("<Remove image>", app.Run("tap ProfileImageId"));
                app.Run("tap Cancel");
                Assert.Contains("== Timetable ==", app.Run("tap Timetable"));
                app.Run("back");
                Assert.Contains("== Classes ==", app.Run("tap Classes"));
            }
        }

        [Fact]
        public void HomeBannerShowsStrikesThenTheBan()
        {
            using (var app = new RunningApp())
            {
                // This member lands on a page with an Accept button, and home with the strike
                // count shows only after tapping it.
                var screen = SignIn(app, "ben@garlezo.test ben-pass-2", "Accept");
                screen = app.Run("tap Accept");
                Assert.Contains("Strikes: 2\nYou get a strike", screen);

                // The ban ends nine days ahead at noon UTC, and the banner shows that date in dd
                // MMM yyyy form, upper-cased.
                var till = DateTime.UtcNow.Date.AddDays(9).AddHours(12);
                // Both fields change under the state's lock, so anything else holding that lock
                // sees them change together.
                lock (app.Server.State)
                {
                    var ben = app.Server.State.Row("members", 2);
                    ben["is_booking_banned"] = true;
                    ben["strike_out_till"] = till;
                }
                // Opening home again through the menu builds the page after the ban was set.
                app.Run("menu");
                screen = app.Run("tap Home");

                Assert.Contains($"BOOKING IS BLOCKED UNTIL\n{till.ToString("dd MMM yyyy").ToUpper()}", screen);
                Assert.DoesNotContain("You get a strike", screen);
            }
        }

        [Fact]
        public void RemovingAPhotoClearsItOnTheServer()
        {
            using (var app = new RunningApp())
            {
                var me = app.Server.State.Row("members", 1);
                // The cover photo is set on the server before sign-in, so the app loads the member
                // with it.
                me["cover_photo"] = "https://garlezo.example/uploads/7.jpg";
                SignIn(app, "anna@garlezo.test anna-pass-1", "Welcome");

                app.Run("tap CoverImage");
                app.Run("tap Remove image");

                // Removal reaches the server in the background; after that the cover picker no
                // longer offers removal.
                Until(() => me["cover_photo"].Type == JTokenType.Null);
                Assert.DoesNotContain("<Remove image>", app.Run("tap CoverImage"));
            }
        }

        [Fact]
        public void ClubSettingsDropTheQrIconAndARepeatedButton()
        {
            using (var app = new RunningApp())
            {
                // Turning access control off hides the scan element, and copying the first
                // button's section and title onto the second makes it a repeat, so home shows
                // Timetable once and no Classes.
                app.Server.State.Data["settings"]["access_control_enabled"] = false;
                var buttons = (JArray)app.Server.State.Data["mobile_application"]["buttons"];
                buttons[1]["section"] = buttons[0]["section"];
                buttons[1]["title"] = buttons[0]["title"];

                var screen = SignIn(app, "anna@garlezo.test anna-pass-1", "Welcome");

                Assert.DoesNotContain("ToolbarLayoutScanElement", screen);
                Assert.Contains("<Timetable>", screen);
                Assert.DoesNotContain("<Classes>", screen);
            }
        }

        [Fact]
        public void MenuOpensPagesAsDetailExpandsSubmenusAndOpensTheBrowser()
        {
            using (var app = new RunningApp())
            using (var output = new Captured(Console.Out, Console.SetOut))
            {
                SignIn(app, "anna@garlezo.test anna-pass-1", "Welcome");

                var screen = app.Run("menu");
                // The version line is compared with the configuration resolved on the device loop.
                Assert.Contains($"Version {app.Device.Loop.Invoke(() => Resolver.Resolve<IConfiguration>().Version)}", screen);
                app.Run("tap Timetable");
                // Timetable expands a submenu, and its My schedule entry opens as the page.
                screen = app.Run("tap My schedule");
                Assert.StartsWith("== My schedule ==", screen);

                app.Run("menu");
                // Tapping My development lists its entries below it in the menu.
                Assert.Contains("My development\nWorkouts\nNews\nStopwatch", app.Run("tap My development"));
                Assert.StartsWith("== Stopwatch ==", app.Run("tap Stopwatch"));

                app.Run("menu");
                app.Run("tap Instagram");
                // The social link opens through the launcher, which prints the club's configured
                // URL to standard output; the test polls for that line.
                Until(() => output.Text.Contains($"[launcher] {app.Server.State.Data["settings"]["instagram_url"]}"));
            }
        }

        [Fact]
        public void SubmenuSlidesUpRunsAnEntryOrCancels()
        {
            using (var app = new RunningApp())
            {
                SignIn(app, "anna@garlezo.test anna-pass-1", "Welcome");
                var ran = new List<string>();
                // A submenu item built by hand: its command slides up the given entries, and the
                // action passed to the constructor runs on cancel.
                var item = new Base.Pages.Menu.SubmenuItem(() => ran.Add("cancel"))
                {
                    Entries = new[] { "Spinning", "Yoga" }.Select(t => new Base.Views.Submenu.SubmenuItem
                    {
                        Title = t,
                        Command = new Xamarin.Forms.Command(() => ran.Add(t))
                    }).ToList()
                };

                // The command runs on the device loop, where the app's own UI code runs.
                app.Device.Loop.Invoke(() => item.Command.Execute(null));
                Assert.Contains("<Spinning>\n<Yoga>", app.Run("screen"));
                // Tapping an entry runs its command and closes the panel.
                Assert.DoesNotContain("<Yoga>", app.Run("tap Yoga"));

                app.Device.Loop.Invoke(() => item.Command.Execute(null));
                // Back leaves the panel open, and tapping outside closes it and runs the cancel
                // action, so the record ends with Yoga then cancel.
                Assert.Contains("<Yoga>", app.Run("back"));
                Assert.DoesNotContain("<Yoga>", app.Run("tap outside"));
                Assert.Equal(new[] { "Yoga", "cancel" }, ran);
            }
        }

        [Fact]
        public void BackReturnsHomeThenMovesTheAppToTheBackgroundFromWhichItResumesCheckingAgreements()
        {
            using (var app = new RunningApp())
            {
                SignIn(app, "anna@garlezo.test anna-pass-1", "Welcome");
                app.Run("menu");
                app.Run("tap Timetable");
                app.Run("tap My schedule");

                // The first back returns from My schedule to home; a second back from home moves
                // the app to the background while the screen still shows home.
                Assert.StartsWith("== Home ==", app.Run("back"));
                Assert.StartsWith("(the app is in the background)\n== Home ==", app.Run("back"));

                // A new terms confirmation for member 1 is added while the app is in the
                // background.
                lock (app.Server.State)
                    app.Server.State.Add("confirmations", new JObject { ["user_id"] = 1, ["type"] = "terms_and_conditions", ["title"] = "New house rules", ["text"] = "Towels on every bench." });
                // The intent brings the app back, which shows the pending agreement; accepting it
                // removes it from the server and returns to the member's home.
                app.Run("intent");
                Assert.Contains("Towels on every bench.", app.WaitFor("== New house rules =="));
                app.Run("tap Accept");
                app.WaitFor("Anna Berg");
                Assert.Empty(app.Server.State.Mine("confirmations", 1));
            }
        }

        [Fact]
        public void FullScreenVideoTakesTheBackKeyFirst()
        {
            using (var app = new RunningApp())
            {
                SignIn(app, "anna@garlezo.test anna-pass-1", "Welcome");
                app.Run("tap Timetable");
                // The callback records when the app hides the full-screen view.
                var video = new VideoCallback();
                // The chrome client is made and shown on the device loop with a plain Android view
                // as the full-screen content.
                app.Device.Loop.Invoke(() =>
                {
                    var activity = app.Device.Activity;
                    new BrasaliaChromeClient(activity, new AndroidControlPanel(activity)).OnShowCustomView(new View(activity), video);
                });

                // The first back closes the video and leaves Timetable open; only the second back
                // goes home.
                Assert.StartsWith("== Timetable ==", app.Run("back"));
                Assert.True(video.Hidden);
                Assert.StartsWith("== Home ==", app.Run("back"));
            }
        }

        [Fact]
        public void LinksReachTheUrlHandlers()
        {
            using (var app = new RunningApp())
            {
                var links = Handle(app);

                // Three routes in: a URI intent, the triggerOpenUrl backdoor and an applink extra,
                // each reaching the handler in that order.
                app.Run("intent garlezo://classes/2");
                app.Run("backdoor triggerOpenUrl garlezo://trainers/1");
                app.Run("intent --es applink garlezo://news/3");

                Assert.Equal(new[] { "garlezo://classes/2", "garlezo://trainers/1", "garlezo://news/3" }, links.Urls);
            }
        }

        [Fact]
        public void AnAppLinkNoHandlerTakesWaitsForTheNextPageAndAMalformedOneIsLogged()
        {
            using (var app = new RunningApp())
            {
                var links = Handle(app);
                // While the handler refuses, the link is kept; Takes is reset before the malformed
                // link, which is logged as an invalid URI.
                links.Takes = false;
                app.Run("intent --es applink garlezo://news/3");
                links.Takes = true;

                app.Run("intent --es applink not a link");
                Assert.Contains("Invalid URI", app.Device.Loop.Invoke(() => Resolver.Resolve<ILoggingServiceProvider>().GetLogsBackup()));

                app.Run("tap Get started");
                // The refused link is offered again when the next page opens, so it is recorded
                // twice.
                Assert.Equal(new[] { "garlezo://news/3", "garlezo://news/3" }, links.Urls);
            }
        }

        [Fact]
        public void BackdoorsPointTheAppAtAnotherServerAndMoveItsClock()
        {
            using (var app = new RunningApp())
            {
                // A second server on its own free port; setBaseURL sends the sign-in and its stats
                // there, so the first server records none.
                var other = ClubServer.Start(FreePort());
                try
                {
                    app.Run($"backdoor setBaseURL {other.Url}");
                    SignIn(app, "anna@garlezo.test anna-pass-1", "Welcome");
                    Assert.Contains(other.State.Rows("stats"), t => (string)t["operation_name"] == "log_in");
                    Assert.Empty(app.Server.State.Rows("stats"));
                }
                finally
                {
                    other.Stop();
                }

                var day = DateTime.Today.AddDays(45);
                // setClock moves the app's time 45 days ahead, and My schedule then shows the week
                // that starts on that day's Monday.
                app.Run($"backdoor setClock {day:yyyy-MM-dd} 10:00");
                app.Run("menu");
                app.Run("tap Timetable");
                // Days back to Monday: Sunday is 0, giving (0+6)%7 = 6 days back, and Wednesday is
                // 3, giving 2 days back.
                var monday = day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
                Assert.Contains($"Week of {monday:dd/MM/yyyy}", app.Run("tap My schedule"));
            }
        }

        [Fact]
        public void PushAnalyticsAndStatsFollowSignInAndOut()
        {
            // Both console streams are captured before the app starts, so lines from opening and
            // signing in are caught.
            using (var errors = new Captured(Console.Error, Console.SetError))
            using (var output = new Captured(Console.Out, Console.SetOut))
            using (var app = new RunningApp())
            {
                SignIn(app, "anna@garlezo.test anna-pass-1", "Welcome");
                Assert.Contains("[push] subscribed to user_1\n", output.Text);
                app.Run("menu");
                app.Run("tap Settings");
                // Analytics lines go to standard error, tagged with the signed-in user, and arrive
                // in the background.
                Until(() => errors.Text.Contains("AppCenter Analytics [user anna@garlezo.test]: SettingsPage"));
                Assert.Contains("AppCenter Analytics [user anna@garlezo.test]: LogIn {", errors.Text);

                app.Run("menu");
                app.Run("tap Log out");
                app.WaitFor("<Get started>");
                Assert.Contains("[push] unsubscribed from user_1\n", output.Text);
                // Three stats rows, for open, log in and log out; sorted as strings they give a
                // fixed order to compare.
                Until(() => app.Server.State.Rows("stats").Count() == 3);
                var ticks = app.Server.State.Rows("stats").Select(t => $"{t["feature_name"]}/{t["operation_name"]}/{t["status"]}").OrderBy(t => t);
                Assert.Equal(new[] { "application/log_in/success", "application/log_out/user", "application/open/" }, ticks);
            }
        }

        [Fact]
        public void ErrorsGoToAppCenterWithTheLogsAttached()
        {
            using (var errors = new Captured(Console.Error, Console.SetError))
            using (var app = new RunningApp())
            {
                // An error logged with an exception is reported as a crash carrying the exception
                // type and message, with a log file attached.
                app.Device.Loop.Invoke(() => Resolver.Resolve<ILoggingServiceProvider>().Error("Sync failed", new InvalidOperationException("no club")));

                var text = errors.Text;
                Assert.Matches(@"AppCenter Crashes( \[user .*\])?: error \{exception_type=System.InvalidOperationException\} System.InvalidOperationException: no club", text);
                // The attached file name carries the date and time in dd-MM-yyyy_HH-mm form.
                Assert.Matches(@"--- logs_\d\d-\d\d-\d{4}_\d\d-\d\d\.txt\n", text);
            }
        }

        /// <summary>
        /// account holds the login and password separated by one space; shown is the text to wait
        /// for after logging in, and the screen that contains it is returned.
        /// </summary>
        internal static string SignIn(RunningApp app, string account, string shown)
        {
            var parts = account.Split(' ');
            app.WaitFor("<Get started>");
            app.Run("tap Get started");
            app.Run($"type LoginEntryId {parts[0]}");
            app.Run($"type PassEntryId {parts[1]}");
            app.Run("tap Log in");
            return app.WaitFor(shown);
        }

        private static UrlHandler Handle(RunningApp app)
        {
            var handler = new UrlHandler();
            // Registered in the app's container on the device loop, so incoming links reach this
            // handler.
            app.Device.Loop.Invoke(() => Resolver.Resolve<IDependencyContainer>().Register<IOpenUrlHandler>(handler));
            return handler;
        }

        /// <summary>
        /// Port 0 makes the OS assign a free loopback port, and the listener is stopped so the
        /// server can bind to it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Checks up to 100 times, 100 ms apart, about ten seconds in all, then asserts once more,
        /// so a success on the last wait still passes.
        /// </summary>
        private static void Until(Func<bool> done)
        {
            for (var i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
            Assert.True(done());
        }

        private class UrlHandler : IOpenUrlHandler
        {
            public List<string> Urls { get; } = new List<string>();

            public bool Takes { get; set; } = true;

            /// <summary>
            /// Every URL offered is recorded, even one it refuses; the return value tells the app
            /// whether the URL was taken.
            /// </summary>
            public bool HandleUrl(string url)
            {
                Urls.Add(url);
                return Takes;
            }
        }

        private class VideoCallback : WebChromeClient.ICustomViewCallback
        {
            public bool Hidden { get; private set; }

            public void OnCustomViewHidden() => Hidden = true;
        }
    }
}
