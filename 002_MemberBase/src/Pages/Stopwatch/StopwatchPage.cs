using System;
using System.Linq;
using App.Platform.Ioc;
using App.Platform.Services.PreferenceService;
using Member.Base.Services;
using Xamarin.Forms;
using StopwatchSession = Member.Base.Stopwatch.Stopwatch.StopwatchSession;
using SessionState = Member.Base.Stopwatch.Session.StopwatchSessionState;

namespace Member.Base.Pages.Stopwatch
{
    /// <summary>
    /// A stopwatch with laps: the total and the current lap time, the finished laps, and an
    /// optional five-second countdown before timing starts.
    /// </summary>
    [Provides(typeof(StopwatchPage))]
    public class StopwatchPage : AsyncContentPage
    {
        protected global::Member.Base.Stopwatch.Stopwatch Stopwatch { get; } = new global::Member.Base.Stopwatch.Stopwatch();
        protected StopwatchSession Session { get; set; }

        public Label TotalTimeLabel { get; set; }
        public Label LapTimeLabel { get; set; }
        public StackLayout LapsLayout { get; set; }
        public Switch CountdownSwitch { get; set; }
        public StackLayout CountdownLayout { get; set; }
        public Button StartButton { get; set; }
        public Button StopButton { get; set; }
        public Button LapButton { get; set; }
        public Button ResetButton { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            // The session ticks on a timer thread, so its reports are moved to the main thread.
            Session = new StopwatchSession(Stopwatch)
            {
                ChangedWithSplit = (session, withSplit) => Device.BeginInvokeOnMainThread(() => UpdateTimes(withSplit)),
                StateChanged = session => Device.BeginInvokeOnMainThread(UpdateButtons)
            };

            TotalTimeLabel = new Label { ClassId = "TotalTime" };
            LapTimeLabel = new Label { ClassId = "LapTime" };
            LapsLayout = new StackLayout { ClassId = "Laps" };

            // The countdown choice is kept in the preferences for the next visit.
            var preferences = (BasePreferencesService)Resolver.Resolve<PreferencesService>();
            CountdownSwitch = new Switch { AutomationId = "Countdown", IsToggled = preferences.StopwatchCountdown };
            Stopwatch.PreparationCountdownOn = CountdownSwitch.IsToggled;
            CountdownSwitch.Toggled += (sender, e) => Stopwatch.PreparationCountdownOn = preferences.StopwatchCountdown = e.Value;
            CountdownLayout = new StackLayout
            {
                ClassId = "Countdown",
                Orientation = StackOrientation.Horizontal,
                Children = { new Label { Text = Localization.StopwatchPage.CountdownLabel }, CountdownSwitch }
            };

            // A fresh start counts down first when the countdown is on; a restart after a stop
            // goes on timing at once.
            StartButton = new Button
            {
                ClassId = "Start",
                Text = Localization.StopwatchPage.StartButton,
                Command = new Command(() =>
                {
                    if (Stopwatch.PreparationCountdownOn && Session.IsReseted)
                        Session.Prepare();
                    else
                        Session.Start();
                })
            };
            StopButton = new Button { ClassId = "Stop", Text = Localization.StopwatchPage.StopButton, Command = new Command(() => Session.Stop()) };
            LapButton = new Button { ClassId = "Lap", Text = Localization.StopwatchPage.LapButton, Command = new Command(() => Session.Split()) };
            // Reset raises no state change, so the buttons are updated here.
            ResetButton = new Button
            {
                ClassId = "Reset",
                Text = Localization.StopwatchPage.ResetButton,
                Command = new Command(() =>
                {
                    Session.Reset();
                    UpdateButtons();
                })
            };
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            Content = new StackLayout
            {
                Children =
                {
                    new StackLayout { ClassId = "Times", Children = { TotalTimeLabel, LapTimeLabel } },
                    CountdownLayout,
                    new StackLayout
                    {
                        ClassId = "Buttons",
                        Orientation = StackOrientation.Horizontal,
                        Children = { ResetButton, LapButton, StartButton, StopButton }
                    },
                    new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, Content = LapsLayout }
                }
            };

            UpdateTimes(true);
            UpdateButtons();
        }

        public override void UpdateView()
        {
            Title = Localization.StopwatchPage.Title;
            base.UpdateView();
        }

        /// <summary>
        /// While counting down, the total shows the seconds left before timing starts.
        /// </summary>
        protected virtual void UpdateTimes(bool withSplit)
        {
            TotalTimeLabel.Text = Session.PrepareStateFinished ? FormatTime(Session.TotalTime) : Session.PrepareTime.ToString();
            LapTimeLabel.Text = FormatTime(Session.LapTime);

            // The laps list changes only on a split or a reset; the newest lap comes first.
            if (withSplit)
            {
                LapsLayout.Children.Clear();
                foreach (var lap in Session.Laps.AsEnumerable().Reverse())
                {
                    LapsLayout.Children.Add(new Label { Text = string.Format(Localization.StopwatchPage.LapFormat, lap.Number, FormatTime(lap.Time)) });
                }
            }
        }

        /// <summary>
        /// Running: stop, and lap once timing has begun after the countdown. Stopped: start, and
        /// reset once something was timed; the countdown can be switched only before a fresh start.
        /// </summary>
        protected virtual void UpdateButtons()
        {
            var running = Session.State == SessionState.Running;

            StartButton.IsVisible = !running;
            StopButton.IsVisible = running;
            LapButton.IsVisible = running && !Session.IsReseted;
            ResetButton.IsVisible = !running && !Session.IsReseted;
            CountdownLayout.IsVisible = !running && Session.IsReseted;
        }

        private static string FormatTime(TimeSpan time)
        {
            return time.ToString(time.TotalHours >= 1 ? "h\\:mm\\:ss\\.ff" : "mm\\:ss\\.ff");
        }
    }
}
