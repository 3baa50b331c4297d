/*
 * Exercises the rating prompt's rules with this test class registered as both the alert and the
 * launcher. That way every prompt is counted and answered from a queue, and every opened link is
 * recorded. The constructor builds a container with real preferences stored in a fresh folder, a
 * configuration whose Android rate link is StoreUrl, and a localization. It installs that
 * container as the global resolver before any RateMe is created. Stored RateMeSettings are checked
 * through new preference instances, which read back from the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleDI;
using App.Platform.Services;
using App.Platform.Services.LauncherService;
using App.Platform.Services.PreferenceService;
using App.Platform.Utils;
using Member.Base;
using Member.Base.Services;
using Xamarin.Forms;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// Garlezo's rating prompt: when it asks, and what each answer does.
    /// </summary>
    [Collection("App")]
    public class RateMeTests : IDisposable, IExtendedAlert, ILauncherService
    {
        private const string StoreUrl = "https://store.test/garlezo";
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Localization _localization = new Localization();
        /// <summary>
        /// Answers handed out in order by DisplayAlert; a test must enqueue one before each prompt
        /// it expects, or Dequeue throws.
        /// </summary>
        private readonly Queue<string> _answers = new Queue<string>();
        private readonly List<string> _opened = new List<string>();
        /// <summary>
        /// Number of prompts shown so far.
        /// </summary>
        private int _asked;

        public RateMeTests()
        {
            // Forms is initialized once per process; later test instances skip it.
            if (!Forms.IsInitialized)
            {
                Forms.Init(new Android.App.Activity(), null);
            }

            Environment.SetEnvironmentVariable("APP_DATA_DIR", _folder);
            var container = new SimpleContainer();
            container.RegisterSingle<PreferencesService>(new BasePreferencesService());
            container.RegisterSingle<IConfiguration>(new TestConfiguration { RateMe = new OnPlatform { Android = StoreUrl } });
            container.RegisterSingle(_localization);
            container.RegisterSingle<IExtendedAlert>(this);
            container.RegisterSingle<ILauncherService>(this);
            // Must come before RateMe is constructed, so that RateMe resolves these registrations.
            Resolver.SetResolver(container.GetResolver());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("APP_DATA_DIR", null);
            Directory.Delete(_folder, true);
        }

        [Fact]
        public async Task AsksOnTheFirstWorkoutAndEveryThirdAfterUntilTheMemberRates()
        {
            var rateMe = new Member.Garlezo.RateMe();
            // Bookings alone never prompt.
            await rateMe.EventSuccessfullBooking();
            await rateMe.EventSuccessfullBooking();
            Assert.Equal(0, _asked);

            _answers.Enqueue(_localization.RateMe.LaterButton);
            // The first completed workout prompts at once, and the "Later" answer is returned to
            // RateMe.
            await rateMe.EventWorkoutCompleted();
            Assert.Equal(1, _asked);
            // After that prompt the stored booking count is zero, even though two bookings came
            // before it.
            Assert.Equal(0, new BasePreferencesService().RateMeSettings.BookingCount);

            // After Later, the second and third workouts stay silent and the fourth prompts again,
            // which is every third workout.
            await rateMe.EventWorkoutCompleted();
            await rateMe.EventWorkoutCompleted();
            Assert.Equal(1, _asked);

            _answers.Enqueue(_localization.RateMe.YesButton);
            await rateMe.EventWorkoutCompleted();
            Assert.Equal(2, _asked);
            // Answering Yes opens the configured store link exactly once.
            Assert.Equal(new[] { StoreUrl }, _opened);

            // Three more workouts bring the stored count to 7 without another prompt; both the
            // Later and the Yes answers stay recorded.
            for (var i = 0; i < 3; i++)
            {
                await rateMe.EventWorkoutCompleted();
            }

            var stored = new BasePreferencesService().RateMeSettings;
            Assert.Equal(2, _asked);
            Assert.Equal(7, stored.WorkoutCount);
            Assert.True(stored.LaterPressed);
            Assert.True(stored.YesPressed);
        }

        [Fact]
        public async Task NoEndsTheAsking()
        {
            var rateMe = new Member.Garlezo.RateMe();
            _answers.Enqueue(_localization.RateMe.NoButton);
            // Answering No at the first prompt stops all later prompts and opens nothing.
            await rateMe.EventWorkoutCompleted();
            for (var i = 0; i < 3; i++)
            {
                await rateMe.EventWorkoutCompleted();
            }

            Assert.Equal(1, _asked);
            Assert.Empty(_opened);
            Assert.True(new BasePreferencesService().RateMeSettings.NoPressed);
        }

        Task<string> IExtendedAlert.DisplayAlert(string title, string text, string button0, string button1, string button2)
        {
            _asked++;
            // The buttons must come in the order No, Yes, Later; the returned text tells RateMe
            // which one was pressed.
            Assert.Equal(new[] { _localization.RateMe.NoButton, _localization.RateMe.YesButton, _localization.RateMe.LaterButton }, new[] { button0, button1, button2 });
            return Task.FromResult(_answers.Dequeue());
        }

        Task<string> IExtendedAlert.ShowEntryAlert(string title, string text, string okText, string cancel, Entry entry, bool isDestructive)
        {
            // Only DisplayAlert is expected to be used by RateMe in these tests.
            throw new NotSupportedException();
        }

        Task<bool> ILauncherService.TryOpenAsync(string uri)
        {
            // Records the link and reports success without opening anything.
            _opened.Add(uri);
            return Task.FromResult(true);
        }
    }
}
