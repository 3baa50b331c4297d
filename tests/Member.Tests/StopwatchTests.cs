/*
 * Drives the stopwatch two ways: through the running app's text screen, and through a session on a
 * clock that the test moves by hand. The first test signs in, opens the stopwatch from the menu
 * and runs a countdown through start, lap, stop and reset. The second test puts a Clock into a
 * container and installs that container's resolver, so the session reads this clock. The clock's
 * time only changes when the test sets it.
 */
using System;
using System.Threading;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleDI;
using App.Platform.Utils;
using Xunit;
using Stopwatch = Member.Base.Stopwatch.Stopwatch;

namespace Member.Tests
{
    /// <summary>
    /// The stopwatch page with its countdown, and the laps and totals on the app's clock moved by
    /// the test.
    /// </summary>
    [Collection("App")]
    public class StopwatchTests
    {
        [Fact]
        public void CountdownThenLapStopAndResetToAFreshStart()
        {
            using (var app = new RunningApp())
            {
                // Signs in with the given login text and waits for the greeting before the menu is
                // opened.
                HomeMenuJobTests.SignIn(app, "anna@garlezo.test anna-pass-1", "Welcome");
                app.Run("menu");
                app.Run("tap My development");
                app.Run("tap Stopwatch");
                Assert.Contains("[x] Countdown", app.Run("tap Countdown"));

                var screen = app.Run("tap Start");
                Assert.Contains("<Stop>", screen);
                Assert.DoesNotContain("<Lap>", screen);
                // Right after start the lap button is absent, as asserted above, so the test waits
                // for it to appear before tapping it.
                app.WaitFor("<Lap>", 10);
                Assert.Contains("Lap 1: ", app.Run("tap Lap"));
                app.Run("tap Stop");

                screen = app.Run("tap Reset");
                // A reset keeps the countdown option ticked and brings back the start button, and
                // it clears the laps.
                Assert.Contains("[x] Countdown\n<Start>", screen);
                Assert.DoesNotContain("Lap 1", screen);
            }
        }

        [Fact]
        public void LapsAndTotalLeaveOutTheTimeTheStopwatchWasStopped()
        {
            var clock = new Clock();
            var container = new SimpleContainer();
            container.RegisterSingle(clock);
            Resolver.SetResolver(container.GetResolver());
            var start = new DateTime(2026, 3, 2, 9, 0, 0);
            clock.Set(start);

            var session = new Stopwatch.StopwatchSession(new Stopwatch());
            session.Start();
            // The session runs from 0 to 10 s and is stopped from 10 to 40 s. It runs again from
            // 40 to 45 s, so the total is 10 + 5 = 15 s, not 45 s.
            clock.Set(start.AddSeconds(10));
            // Polls for up to two seconds until the session's total catches up with the moved
            // clock.
            Assert.True(SpinWait.SpinUntil(() => session.TotalTime >= TimeSpan.FromSeconds(10), 2000));
            session.Split();
            session.Stop();

            clock.Set(start.AddSeconds(40));
            session.Start();
            clock.Set(start.AddSeconds(45));
            Assert.True(SpinWait.SpinUntil(() => session.TotalTime >= TimeSpan.FromSeconds(15), 2000));
            session.Stop();

            Assert.Equal(Stopwatch.StopwatchSession.StopwatchSessionState.Stopped, session.State);
            Assert.Equal(10, session.Laps[0].Time.TotalSeconds, 0.5);
            Assert.Equal(5, session.LapTime.TotalSeconds, 0.5);
            Assert.Equal(15, session.TotalTime.TotalSeconds, 0.5);
        }
    }
}
