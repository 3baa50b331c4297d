/*
 * Each test signs a member in on a fresh RunningApp, drives its text screen with "tap", "type",
 * "navigate", "back" and "screen" commands, and then checks what the screen shows or what the club
 * server recorded. The helpers at the end do the shared work. SignedIn can change server data
 * before logging in, Menu opens a drawer entry, and Until polls the screen. Rows reads the
 * server's tables under its lock, and Console captures what the app writes to standard output.
 * Services such as FileDownloader and the preferences are resolved through app.Device.Loop.Invoke,
 * so they are read on the app's own thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using App.Platform.Droid.CustomRenderers;
using App.Platform.Ioc;
using App.Platform.Services;
using App.Platform.Services.Navigation;
using App.Platform.Services.PreferenceService;
using App.Platform.Utils;
using Member.Base.Commands;
using Member.Base.Pages.Announcement;
using Member.Base.Pages.Workouts;
using Member.Base.Services;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// Announcements, workouts, doing a workout, the stopwatch, the rating prompt and video, as a
    /// member does them on the text screen.
    /// </summary>
    [Collection("App")]
    public class MediaJobTests
    {
        [Fact]
        public void AnnouncementsFromTheHomeButtonAreStarredOpenedAndDownloaded()
        {
            // The second home button is replaced before sign-in, so the home screen loaded after
            // login carries a "News" button that opens the media files section.
            using (var app = SignedIn(a => a.Server.State.Data["mobile_application"]["buttons"][1] = new JObject
                   { ["button"] = "right_button", ["section"] = "my_development", ["area_section"] = "media_files", ["title"] = "News" }))
            {
                app.Run("tap News");
                app.WaitFor("Nutrition");
                // Stars the first unstarred category. The star toolbar button then filters the
                // list to starred ones, so only "Club news" stays, and a second tap turns the
                // filter off.
                app.Run("tap CollectionViewButtonUnStarred");
                app.Run("tap ToolbarStarButton");
                Until(app, s => !s.Contains("Nutrition") && s.Contains("Club news"));
                app.Run("tap ToolbarStarButton");
                app.WaitFor("Nutrition");
                app.Run("tap Nutrition");
                app.Run("tap Healthy eating");
                app.WaitFor("Protein basics");

                app.Run("tap Protein basics");
                // Stars the open announcement, which later appears as "Announcement 3" in the
                // stars table.
                app.Run("tap EmptyToolbarStarButton");
                // The thumbnail opens the video full screen, and the first back only leaves full
                // screen before the second returns to the list.
                Assert.Contains("(full screen video: https://garlezo.example/media/protein.mp4)", app.Run("tap Thumbnail"));
                Assert.DoesNotContain("full screen", app.Run("back"));
                Assert.Contains("- Meal prep guide", app.Run("back"));

                // Sharing the downloaded file writes a "[share] <path>" line to standard output,
                // so these taps run with the output captured.
                var shared = Console(() =>
                {
                    app.Run("tap Meal prep guide");
                    app.WaitFor("<#ReadFilterReadButton>");
                    app.Run("tap ToolbarLayoutButtonEmptyToolbarStarButton");
                    app.Run("tap ReadFilterReadButton");
                });

                // The text after the first "[share] " marker, trimmed of its line break, is the
                // local path of the shared file.
                var path = shared.Split("[share] ")[1].Trim();
                // The shared file must match, byte for byte, the base64 content the server was
                // seeded with.
                Assert.Equal(SeedFile(app, "meal-prep.pdf"), File.ReadAllBytes(path));
                Assert.Equal(new[] { "AnnouncementCategory 1", "Announcement 3", "Announcement 4" }, Rows(app, "stars", s => $"{s["type"]} {s["starrable_id"]}"));
                // An event with no data item formats as its name plus a trailing space, for
                // example "login ", and the Where drops it. Only views and plays of announcements
                // are compared.
                Assert.Equal(new[] { "view 3", "view 4", "play 4" }, Rows(app, "stats", s => $"{s["operation_name"]} {s["data_items"].FirstOrDefault()?["id"]}").Where(s => !s.EndsWith(' ')));
            }
        }

        [Fact]
        public void AnnouncementSearchReadFilterAndOfflineCategories()
        {
            // A static flag shared by every page instance, so the finally block puts it back for
            // the tests that run after this one.
            AnnouncementsPage.ShouldShowReadFilterInToolbar = true;
            try
            {
                using (var app = SignedIn())
                {
                    Menu(app, "News");
                    app.Run("type Search categories Nutri");
                    // Searching categories for "Nutri" keeps only the matching category.
                    Until(app, s => !s.Contains("Club news") && s.Contains("Nutrition"));

                    app.Run("tap Nutrition");
                    app.Run("tap Healthy eating");
                    app.WaitFor("Protein basics");
                    app.Run("tap Protein basics");
                    app.WaitFor("How much protein you need.");
                    app.Run("back");
                    app.Run("tap ReadFilterAllButton");
                    // After opening "Protein basics" it counts as read. The filter buttons then
                    // split the list: one shows only that item, the other only "Meal prep guide",
                    // which is unread.
                    Until(app, s => s.Contains("- Protein basics") && !s.Contains("Meal prep guide"));
                    app.Run("tap ReadFilterReadButton");
                    Until(app, s => !s.Contains("Protein basics") && s.Contains("- Meal prep guide"));
                    app.Run("tap ReadFilterUnreadButton");
                    app.Run("type Search news prot");
                    Until(app, s => s.Contains("- Protein basics") && !s.Contains("Meal prep guide"));

                    // Offline, the categories stored by the last load show, whatever the filter.
                    app.Run("back");
                    app.Run("back");
                    // "n" matches both categories, so the list loaded here holds the two names
                    // that the offline check looks for.
                    app.Run("type Search categories n");
                    app.WaitFor("Club news");
                    // Offline mode is switched on so that a failed load falls back to stored data
                    // instead of showing an error.
                    app.Device.Loop.Invoke(() => Resolver.Resolve<IConfiguration>().AllowOfflineMode = true);
                    // The device's network now reaches a server that is down.
                    var free = new TcpListener(IPAddress.Loopback, 0);
                    free.Start();
                    var port = ((IPEndPoint)free.LocalEndpoint).Port;
                    free.Stop();
                    using (var down = new HttpListener { Prefixes = { $"http://127.0.0.1:{port}/" } })
                    {
                        down.Start();
                        // Answers every request with 503 until the listener stops. The task is not
                        // awaited, and the using block ends it.
                        _ = Task.Run(async () =>
                        {
                            while (down.IsListening)
                            {
                                var context = await down.GetContextAsync();
                                context.Response.StatusCode = 503;
                                context.Response.Close();
                            }
                        });
                        // Points the device's forwarded port 5080, which RunningApp first set to
                        // the club server, at the failing listener.
                        Environment.SetEnvironmentVariable("DEVICE_PORT_FORWARD", $"5080:{port}");
                        // The star filter forces a reload that fails. Both stored categories still
                        // show, although neither is starred at this point.
                        app.Run("tap ToolbarStarButton");
                        Until(app, s => s.Contains("- Club news") && s.Contains("- Nutrition"));
                    }
                }
            }
            finally
            {
                AnnouncementsPage.ShouldShowReadFilterInToolbar = false;
            }
        }

        [Fact]
        public void WorkoutsAreFilteredStarredPreviewedAndTheirContentKeptOffline()
        {
            using (var app = SignedIn())
            {
                Menu(app, "Workouts");
                app.Run("tap Core");
                app.WaitFor("Quick stretch");
                // Stars the first unstarred workout ("Core Blast", workout 1). The star filter
                // then hides "Quick stretch".
                app.Run("tap CollectionViewButtonUnStarred");
                app.Run("tap ToolbarStarButton");
                Until(app, s => !s.Contains("Quick stretch"));
                Assert.Equal(new[] { "Workout 1" }, Rows(app, "stars", s => $"{s["type"]} {s["starrable_id"]}"));
                Assert.Contains("add_favorite", Rows(app, "stats", s => (string)s["operation_name"]));
                var downloader = app.Device.Loop.Invoke(() => Resolver.Resolve<FileDownloader>());
                // Starring also fetches the three timer cue sounds into the download cache. The
                // check polls for up to 5 seconds until each URL has a cached copy.
                Assert.True(SpinWait.SpinUntil(() => new[] { "prepare", "work", "rest" }.All(cue => downloader.CheckCachedVersionOfFile($"{app.Server.Url}/media/cue-{cue}.wav") != null), 5000));

                Assert.Contains("Three moves for a strong core.", app.Run("tap Core Blast"));
                app.Run("tap Start");
                // After Start, the page shows the next exercise. The exercise list and its image
                // preview open from the running workout.
                app.WaitFor("Next exercise: Dead bug");
                app.Run("tap Exercises");
                Assert.Contains("Keep a straight line from head to heels.", app.Run("tap Plank"));
                Assert.Contains("== FullScreenImagePage ==", app.Run("tap ImagePreview"));
                app.Run("back");
                Assert.Contains("Press the lower back into the floor.", app.Run("tap Next exercise"));

                Menu(app, "Workouts");
                app.Run("tap Full body");
                app.WaitFor("Full Body Burn");
                app.Run("tap All");
                // The All toggle switches the list to the member's own workouts, and the button
                // then reads "My". Tapping My and searching "Mob" goes back to the full list,
                // filtered to "Mobility flow".
                Until(app, s => s.Contains("<My>") && s.Contains("Anna's morning routine") && !s.Contains("Full Body Burn"));
                app.Run("tap My");
                app.Run("type Search workouts Mob");
                Until(app, s => s.Contains("- Mobility flow") && !s.Contains("Full Body Burn"));
            }
        }

        [Fact]
        public void AWorkoutRunsOnTheTimerWithItsCuesAndMusic()
        {
            using (var app = SignedIn())
            {
                // Writes two silent WAV files into the app's music folder, so the track picker
                // lists them in capitals.
                Song("Morning run.wav");
                Song("Warm down.wav");
                Menu(app, "Workouts");
                app.Run("tap Core");
                app.WaitFor("Core Blast");
                app.Run("tap Core Blast");
                app.Run("tap Start");
                app.WaitFor("Next exercise: Dead bug");
                app.Run("tap StackLayoutRelativeLayoutBottomButtonSelectTracks");
                app.WaitFor("WARM DOWN");
                app.Run("tap MORNING RUN");
                app.Run("tap WARM DOWN");
                app.Run("tap Done");
                // Waits for the "2" that appears once both tracks are picked and Done is tapped.
                app.WaitFor("<2>");
                // The cached path of the prepare cue. The media log must name this local copy, not
                // the server URL.
                var cue = app.Device.Loop.Invoke(() => Resolver.Resolve<FileDownloader>().CheckCachedVersionOfFile($"{app.Server.Url}/media/cue-prepare.wav"));

                var played = Console(() =>
                {
                    app.Run("tap Start");
                    // Waits until the timer has counted down to 9 seconds before pausing.
                    app.WaitFor("00:09");
                    Assert.Contains("<Resume>", app.Run("tap Pause"));
                    // Two screens 1.5 seconds apart must match, which shows the paused timer has
                    // stopped counting.
                    var paused = app.Run("screen");
                    Thread.Sleep(1500);
                    Assert.Equal(paused, app.Run("screen"));
                    app.Run("tap Resume");
                    // Next and Previous move one exercise and report it. Stop puts the Start
                    // button back.
                    Assert.Contains("Next exercise: Side plank", app.Run("tap Next"));
                    Assert.Contains("Next exercise: Dead bug", app.Run("tap Previous"));
                    Assert.Contains("<Start>", app.Run("tap Stop"));
                });

                Assert.Contains($"[media] start {cue}\n", played);
                Assert.Contains("[media] start Sounds/WorkoutPrepare.mp3\n", played);
                // Lines for the first picked song give start, pause on Pause, start again on
                // Resume, and stop on Stop.
                var song = played.Split('\n').Where(l => l.EndsWith(" Morning run.wav"));
                Assert.Equal(new[] { "start", "pause", "start", "stop" }, song.Select(l => l.Split(' ')[1]));
                // Trim drops the trailing space when an event has no exercise_order. Only the
                // workout start ("play") and the skip by Next ("skip 1") are kept.
                Assert.Equal(new[] { "play", "skip 1" }, Rows(app, "stats", s => $"{s["operation_name"]} {s["exercise_order"]}".Trim()).Where(s => s.StartsWith("play") || s.StartsWith("skip")));
            }
        }

        [Fact]
        public void AWorkoutOpenedToStartByItselfStartsOnceLoaded()
        {
            using (var app = SignedIn())
            {
                Menu(app, "Workouts");
                app.Run("tap Core");
                app.WaitFor("Core Blast");
                // Pushes workout 1's page directly with Autostart set, without tapping Start. A
                // Pause button appearing means the timer started by itself once the page loaded.
                app.Device.Loop.Invoke(() => new PushNavigationCommand<Member.Base.Api.Models.Serialize.Workout.Index, WorkoutPage>(Resolver.Resolve<INavigationService>().TopPage.Navigation, page => page.Autostart = true)
                    .Execute(new Member.Base.Api.Models.Serialize.Workout.Index { Id = 1 }));
                app.WaitFor("<Pause>");
            }
        }

        [Fact]
        public void AFinishedWorkoutCountsAndTheFirstAsksForARating()
        {
            using (var app = SignedIn())
            {
                // Tapping "Rate now" opens the store link through the launcher, which prints a
                // "[launcher]" line, so the taps run with the output captured.
                var opened = Console(() =>
                {
                    Menu(app, "Workouts");
                    app.Run("tap Core");
                    app.WaitFor("Quick stretch");
                    app.Run("tap Quick stretch");
                    app.Run("tap Start");
                    app.WaitFor("Cat-cow");
                    // The second Start runs the short workout to its end, and being the member's
                    // first finished workout brings up the rating prompt.
                    app.Run("tap Start");
                    app.WaitFor("<Rate now>");
                    app.Run("tap Rate now");
                });

                Assert.Contains("[launcher] https://garlezo.example/app/android", opened);
                Assert.Contains("workout_end 4", Rows(app, "stats", s => $"{s["operation_name"]} {s["data_items"].FirstOrDefault()?["id"]}"));
                // The rating settings must record one finished workout and the Yes answer.
                var settings = app.Device.Loop.Invoke(() => ((BasePreferencesService)Resolver.Resolve<PreferencesService>()).RateMeSettings);
                Assert.Equal(1, settings.WorkoutCount);
                Assert.True(settings.YesPressed);
            }
        }

        [Fact]
        public void TheStopwatchCountsDownSplitsAndKeepsTheCountdownChoice()
        {
            using (var app = SignedIn())
            {
                // The running stopwatch ticks every 50 ms, so the main thread is never quiet.
                app.Device.Limit = TimeSpan.FromSeconds(1);
                Menu(app, "Stopwatch");
                // The Countdown box is ticked before Start, so a countdown ("4" on its own line)
                // runs before the time reaches one second.
                Assert.Contains("[x] Countdown", app.Run("tap Countdown"));
                app.Run("tap Start");
                app.WaitFor("\n4\n");
                app.WaitFor("00:01.");
                Assert.Contains("Lap 1: 00:0", app.Run("tap Lap"));
                app.Run("tap Stop");
                app.WaitFor("<Reset>");
                // Reset clears both the laps and the time.
                var reset = app.Run("tap Reset");
                Assert.DoesNotContain("Lap 1", reset);
                Assert.Contains("00:00.00", reset);

                // Leaving and reopening the stopwatch shows the Countdown choice kept, and the
                // preference holds true.
                app.Run("back");
                Menu(app, "Stopwatch");
                Assert.Contains("[x] Countdown", app.Run("screen"));
                Assert.True(app.Device.Loop.Invoke(() => ((BasePreferencesService)Resolver.Resolve<PreferencesService>()).StopwatchCountdown));
            }
        }

        [Fact]
        public void VideosPlayFullScreenUntilBackAndEmbeddedOnesThroughTheChromeClient()
        {
            using (var app = SignedIn())
            {
                Menu(app, "Workouts");
                app.Run("tap Full body");
                app.WaitFor("Mobility flow");
                app.Run("tap Mobility flow");
                app.WaitFor("Follow the trainer for ten minutes.");
                Assert.Contains("(full screen video: https://garlezo.example/media/mobility.mp4)", app.Run("tap Thumbnail"));
                Assert.DoesNotContain("full screen", app.Run("back"));
                Assert.Contains("- Full Body Burn", app.Run("back"));

                app.Run("back");
                app.Run("tap Core");
                app.WaitFor("Core Blast");
                app.Run("tap Core Blast");
                app.Run("tap Start");
                app.WaitFor("<Exercises>");
                app.Run("tap Exercises");
                app.Run("tap Dead bug");
                app.WaitFor("(web: html)");
                app.Run("navigate player://play?duration=30&seconds=15");
                // Reaches the showing page's web view through the flyout's detail navigation page.
                var web = app.Device.Loop.Invoke(() => ((PreviewExercisePage)((NavigationPage)((FlyoutPage)Application.Current.MainPage).Detail).CurrentPage).WebView);
                Assert.Equal(15, web.Seconds);

                // The web page's player asks for the whole screen, as the platform's web view does.
                var renderer = (NonScrollingWebViewRenderer)app.Device.Loop.Invoke(() => Platform.GetRenderer(web));
                var played = new Android.Widget.VideoView(app.Device.Activity);
                played.SetVideoURI(Android.Net.Uri.Parse("https://vimeo.com/76979871"));
                app.Device.Loop.Invoke(() => renderer.Control.WebChromeClient.OnShowCustomView(played, new Hidden()));
                Assert.Contains("(full screen video: https://vimeo.com/76979871)", app.Run("screen"));
                Assert.Contains("(web: html)", app.Run("back"));
                Assert.DoesNotContain("full screen", app.Run("screen"));
                Assert.Contains("- Side plank", app.Run("back"));
            }
        }

        /// <summary>
        /// The callback OnShowCustomView needs. The test never hides the view through it, so its
        /// body is empty.
        /// </summary>
        private class Hidden : Java.Lang.Object, Android.Webkit.WebChromeClient.ICustomViewCallback
        {
            public void OnCustomViewHidden()
            {
            }
        }

        /// <summary>
        /// before runs once the server and device have started but before sign-in, so server data
        /// it changes is already there when the app loads after login. The caller disposes the
        /// returned app.
        /// </summary>
        private static RunningApp SignedIn(Action<RunningApp> before = null)
        {
            var app = new RunningApp();
            before?.Invoke(app);
            app.WaitFor("<Get started>");
            app.Run("tap Get started");
            app.Run("type LoginEntryId anna@garlezo.test");
            app.Run("type PassEntryId anna-pass-1");
            app.Run("tap Log in");
            app.WaitFor("Welcome");
            return app;
        }

        /// <summary>
        /// Some entries sit inside the "My development" group. When the open menu does not list the
        /// entry, that group is tapped first.
        /// </summary>
        private static void Menu(RunningApp app, string entry)
        {
            if (!app.Run("menu").Contains(entry))
                app.Run("tap My development");
            app.Run($"tap {entry}");
        }

        /// <summary>
        /// Polls the screen every 100 ms for up to 100 more reads (about 10 seconds). On failure it
        /// asserts with the last screen as the message.
        /// </summary>
        private static void Until(RunningApp app, Func<string, bool> shows)
        {
            var screen = app.Run("screen");
            for (var i = 0; i < 100 && !shows(screen); i++)
            {
                Thread.Sleep(100);
                screen = app.Run("screen");
            }
            Assert.True(shows(screen), screen);
        }

        /// <summary>
        /// Locks the server state while its rows are read, and keeps only rows of user 1, the
        /// signed-in member.
        /// </summary>
        private static string[] Rows(RunningApp app, string table, Func<JObject, string> text)
        {
            lock (app.Server.State)
                return app.Server.State.Rows(table).Where(r => (long?)r["user_id"] == 1).Select(text).ToArray();
        }

        /// <summary>
        /// Single throws unless exactly one seeded file has this name.
        /// </summary>
        private static byte[] SeedFile(RunningApp app, string name)
        {
            return Convert.FromBase64String((string)app.Server.State.Rows("files").Single(f => (string)f["name"] == name)["base64"]);
        }

        /// <summary>
        /// A minute of silence as a WAV file (8 kHz, 8 bit, mono) in the device's music folder.
        /// </summary>
        private static void Song(string name)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("APP_DATA_DIR"), "Music"));
            using (var wav = new BinaryWriter(File.Create(Path.Combine(folder.FullName, name))))
            {
                wav.Write("RIFF"u8);
                // The RIFF size counts everything after this field: 36 bytes of header left plus
                // 480000 bytes of samples.
                wav.Write(36 + 480000);
                // The format: PCM, one channel, 8000 samples and bytes a second, a byte of 8 bits a sample.
                wav.Write("WAVEfmt "u8);
                // The format chunk is 16 bytes long. The next fields are format 1 (PCM), one
                // channel, 8000 samples a second, 8000 bytes a second, a block of 1 byte and 8
                // bits a sample.
                wav.Write(16);
                wav.Write((short)1);
                wav.Write((short)1);
                wav.Write(8000);
                wav.Write(8000);
                wav.Write((short)1);
                wav.Write((short)8);
                wav.Write("data"u8);
                // 480000 bytes at 8000 bytes a second make 60 seconds.
                wav.Write(480000);
                // In 8-bit PCM, 128 is the midpoint, so every sample is silence.
                wav.Write(Enumerable.Repeat((byte)128, 480000).ToArray());
            }
        }

        /// <summary>
        /// The writer is synchronized because the app's threads also write to the console. The old
        /// output is restored even when act throws, and the captured text is returned.
        /// </summary>
        private static string Console(Action act)
        {
            var before = System.Console.Out;
            var written = new StringWriter();
            System.Console.SetOut(TextWriter.Synchronized(written));
            try
            {
                act();
            }
            finally
            {
                System.Console.SetOut(before);
            }
            return written.ToString();
        }
    }
}
