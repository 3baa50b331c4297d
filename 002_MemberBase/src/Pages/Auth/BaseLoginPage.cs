/*
 * Implements the shared login flow that a concrete login page builds on. On appearing it waits for
 * the app's version check, then, unless a subclass turns it off, tries to sign in again with the
 * token saved in the remembered-login preference. Every successful path goes through
 * OnLoginSucceeded. That method may first route through a multi-account picker, then syncs
 * settings, shows the home page and logs a login event with device details. A failed auto-login
 * either builds an offline response from the saved token, when configuration allows it, or unlocks
 * the screen. LockScreen, UnlockScreen and BackdoorLoginAsUser are empty hooks for subclasses.
 */
using App.Platform.Forms;
using App.Platform.Ioc;
using App.Platform.Services;
using App.Platform.Services.PreferenceService;
using Brasalia.Core.Api;
using Member.Base.Api.Controllers;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Api.Models.Sessions.Auth;
using Member.Base.Api.Models.Sessions.SwitchAccount;
using Member.Base.Models.Settings;
using Member.Base.Services;
using Member.Base.Services.SettingsService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Request = Member.Base.Api.Models.Sessions.Auth.Request;
using Response = Member.Base.Api.Models.Sessions.SwitchAccount.Response;

namespace Member.Base.Pages.Auth
{
    public class BaseLoginPage : AsyncContentPage, Base.Pages.Auth.ILoginPage
    {
        protected override bool IsBottomTabBarEnabled => false;

        /// <summary>
        /// Subclasses return false to stop OnAppearing from calling TryAutoLoginAsync.
        /// </summary>
        public virtual bool ShouldTryAutoLogin { get { return true; } }

        /// <summary>
        /// Static, so one value is shared by every instance of every login page.
        /// </summary>
        public static bool ShouldCheckInternetAvailability { get; set; } = true;

        /// <summary>
        /// TryAutoLoginAsync calls this before the auth request. The matching UnlockScreen call
        /// happens only on its final fallback branch.
        /// </summary>
        public virtual void LockScreen()
        {
        }

        public virtual void UnlockScreen()
        {
        }

        public virtual void BackdoorLoginAsUser(string email)
        {
        }

        /// <summary>
        /// Declared async void, so callers cannot await the alert or observe its errors.
        /// </summary>
        public virtual async void OnLoginFailed()
        {
            await DisplayAlert(Localization.LoginPage.InvalidLoginAlert);
        }

        public virtual async Task OnLoginSucceeded(Response response)
        {
            // The `as` cast gives null if the registered application is of another type, and the
            // calls below would then throw.
            var app = (App.Platform.Ioc.Resolver.Resolve<App.Platform.Forms.Application>() as Application);

            var userConfigService = Resolver.Resolve<UserConfigService>();

            // A null Users list counts as a single account, because `null > 1` is false. For
            // example, a response with 2 users opens the picker only if the app also allows it.
            if (response.Users?.Count > 1 && app.ShouldShowMultiloginPage())
            {
                // Page for selecting which account to log-in with...
                var multiAccountSelectPage = Resolver.Resolve<MultipleUserLoginPage>();
                multiAccountSelectPage.SetLogin(response);
                app.SetMainPage(multiAccountSelectPage);

                // Get the selected account from the multi-login page.
                response = await multiAccountSelectPage.WaitForResult();
            }

            // This checks the response chosen on the picker when one was shown, not the original
            // login response.
            if (response.StatusCode == StatusCode.Completed)
            {
                // Settings are synced before the home page is shown.
                await userConfigService.SyncAppSettings(response, true);


                // Preferences and stats are updated only when ShowHomePage reports true.
                if (await app.ShowHomePage())
                {
                    var preferences = Resolver.Resolve<PreferencesService>() as BasePreferencesService;

                    if (!preferences.CommitmentsAndTutorialsShown)
                        preferences.CommitmentsAndTutorialsShown = true;

                    // These device fields travel with the successful login event.
                    Dictionary<string, string> extraProperties = new Dictionary<string, string>()
                    {
                        { "Model", DeviceInfo.Model },
                        { "Manufacturer", DeviceInfo.Manufacturer },
                        { "VersionOS", DeviceInfo.VersionString },
                        { "Platform", DeviceInfo.Platform.ToString() },
                        { "Idiom", DeviceInfo.Idiom.ToString() }
                    };

                    StatsController.TrackLogInEvent(loginSucceeded: true, extraProperties: extraProperties);
                }
            }
            else
            {
                // Welp, something went pretty wrong at this point...
                userConfigService.LogOut(true, $"OnLoginSucceeded::response.StatusCode::{response.StatusCode}");
            }
        }

        /// <summary>
        /// The version check is awaited first, so auto-login starts only after it finishes.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await CheckForNewVersion();

            if (ShouldTryAutoLogin)
                await TryAutoLoginAsync();
        }

        protected virtual async Task TryAutoLoginAsync()
        {
            var preferencesService = Resolver.Resolve<PreferencesService>() as BasePreferencesService;

            var rememberMe = preferencesService.RememberMe;

            // With no remembered login the method returns before LockScreen, so the page is left
            // as it is.
            if (rememberMe is null)
                return;

            LockScreen();

            // Only the saved token is sent; no credentials are involved.
            Response authResponse = await new SessionsController().AuthAsync(new Request
            {
                BrasaliaToken = rememberMe.BrasaliaToken
            });

            if (
                    (authResponse.StatusCode == StatusCode.Completed)
            )
            {
                await OnLoginSucceeded(authResponse);
            }
            else if (Resolver.Resolve<IConfiguration>().AllowOfflineMode)
            {
                // Offline fallback: a local response holding only the saved token and an empty
                // user is passed through the same success path without any server confirmation.
                authResponse = new Response
                {
                    Identity = new Api.Models.Serialize.Identity.Auth
                    {
                        BrasaliaToken = rememberMe.BrasaliaToken
                    },
                    User = new Api.Models.Serialize.User.Auth()
                };

                await OnLoginSucceeded(authResponse);
            }
            else
            {
                // Reached only when the request failed and offline mode is off.
                UnlockScreen();
            }
        }

        /// <summary>
        /// Delegates to the application's own check; this page adds nothing to it.
        /// </summary>
        public async Task CheckForNewVersion() => await ((Resolver.Resolve<App.Platform.Forms.Application>() as Application)).CheckForNewVersion();
    }
}
