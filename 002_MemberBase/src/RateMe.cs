/*
 * Counts bookings and completed workouts in stored preferences, and after each one may ask the
 * user to rate the app. Both event methods load the settings into the shared field, increase their
 * counter and then call ShowAlertIfNeeded, which reads and saves that field. The base class never
 * prompts, because ShouldShowAlert returns false. A derived class chooses when to prompt by
 * overriding it, and can react to Later through LaterButtonAction.
 */
using System;
using System.Threading.Tasks;
using App.Platform.Ioc;
using App.Platform.Services.LauncherService;
using App.Platform.Services.PreferenceService;
using App.Platform.Utils;
using Member.Base.Models.Settings;
using Member.Base.Services;
using Xamarin.Forms;
using IConfiguration = App.Platform.Services.IConfiguration;

namespace Member.Base
{
    [Provides(typeof(RateMe), Singleton = true)]
    public class RateMe
    {
        protected RateMeSettings settings;

        public async Task EventSuccessfullBooking()
        {
            var preferences = (BasePreferencesService)Resolver.Resolve<PreferencesService>();
            settings = preferences.RateMeSettings;
            settings.BookingCount++;
            await ShowAlertIfNeeded();
        }

        public async Task EventWorkoutCompleted()
        {
            var preferences = (BasePreferencesService)Resolver.Resolve<PreferencesService>();
            settings = preferences.RateMeSettings;
            settings.WorkoutCount++;
            await ShowAlertIfNeeded();
        }

        /// <summary>
        /// Override this to decide when the prompt appears; the base value of false means no prompt
        /// at all.
        /// </summary>
        protected virtual bool ShouldShowAlert()
        {
            return false;
        }

        protected virtual void LaterButtonAction()
        {
            // Can be Overiden
        }

        protected async Task ShowAlertIfNeeded()
        {
            var preferences = (BasePreferencesService)Resolver.Resolve<PreferencesService>();

            var rateUrl = Device.RuntimePlatform == "iOS"
                ? Resolver.Resolve<IConfiguration>()?.RateMe?.IOS
                : Resolver.Resolve<IConfiguration>()?.RateMe?.Android;

            // With no rate URL for this platform, or one that is not an absolute URI, both the
            // save and the prompt are skipped.
            if (rateUrl == null)
            {
                return;
            }

            if (!Uri.IsWellFormedUriString(rateUrl, UriKind.Absolute))
            {
                return;
            }

            // The counters are saved here, before the checks that decide on the prompt.
            preferences.RateMeSettings = settings;

            // Yes or No stops prompting for good. Later does not, so the prompt can appear again.
            if (settings.YesPressed || settings.NoPressed)
            {
                return;
            }

            if (!ShouldShowAlert())
            {
                return;
            }

            var localization = Resolver.Resolve<Localization>().RateMe;
            var alert = Resolver.Resolve<IExtendedAlert>();
            var launcher = Resolver.Resolve<ILauncherService>();

            // The labels are passed in the order No, Yes, Later, and the tapped label is compared
            // back. A result that matches none of them changes nothing.
            var action = await alert.DisplayAlert(localization.Title, localization.Text, localization.NoButton, localization.YesButton, localization.LaterButton);

            if (action == localization.YesButton)
            {
                settings.YesPressed = true;
                await launcher.TryOpenAsync(rateUrl);
            }
            else if (action == localization.LaterButton)
            {
                LaterButtonAction();
                settings.LaterPressed = true;
            }
            else if (action == localization.NoButton)
            {
                settings.NoPressed = true;
            }

            // Saves again so the pressed flags persist.
            preferences.RateMeSettings = settings;
        }
    }
}
