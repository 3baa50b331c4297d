/*
 * Manages the signed-in session: restoring it from stored preferences at startup, refreshing it
 * from the server in the background, and clearing it on logout. TryAutologin copies saved user,
 * club and settings data into the runtime session and shows the home page, then starts
 * ProceedBackgroundLogin, which asks the server to switch to that user. On success SyncAppSettings
 * fetches club, shop, profile and app settings, fills the runtime session and writes the same
 * values back to preferences. If the switch fails and offline mode is not allowed, LogOut ends the
 * server session, wipes preferences, runtime state, client and local tables, and returns to the
 * login page. The runtime session and the preferences are the shared state these steps read and
 * write.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Member.Base.Api.Controllers;
using Member.Base.Api.Controllers.Clubs;
using Member.Base.Api.Controllers.Shop.Products;
using Member.Base.Api.Controllers.Stats;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Clubs.Settings;
using Member.Base.Api.Models.MobileApplications;
using Member.Base.Api.Models.Profile.Show;
using Member.Base.Pages;
using App.Platform.Api;
using App.Platform.Api.Network;
using App.Platform.Forms;
using App.Platform.Ioc;
using App.Platform.Services;
using App.Platform.Services.DatabaseService;
using App.Platform.Services.PreferenceService;
using App.Platform.Services.PushNotificationService;
using App.Platform.Utils;
using Xamarin.Forms;

namespace Member.Base.Services.SettingsService
{
    [App.Platform.Ioc.Provides(typeof(UserConfigService))]
    public class UserConfigService
    {
        readonly IPushNotificationService _pushNotification;
        readonly Localization _localization;
        readonly IServiceClient _serviceClient;
        readonly IRuntimeSettingsService _runtimeSettings;
        readonly Application _application;
        readonly IConfiguration _configuration;
        readonly App.Platform.Services.Navigation.INavigationService _navigation;
        readonly BasePreferencesService _basePreferences;
        readonly IRepository _repository;

        public UserConfigService(
            IRuntimeSettingsService runtimeSettings,
            App.Platform.Forms.Application application,
            IServiceClient serviceClient,
            IPushNotificationService pushNotification,
            Localization localization,
            IConfiguration configuration,
            App.Platform.Services.Navigation.INavigationService navigation,
            PreferencesService basePreferences,
            IRepository repository)
        {
            _runtimeSettings = runtimeSettings;
            _serviceClient = serviceClient;
            _pushNotification = pushNotification;
            _localization = localization;
            _configuration = configuration;
            _navigation = navigation;
            _repository = repository;
            // The cast means construction throws InvalidCastException if the registered
            // PreferencesService is not a BasePreferencesService.
            _basePreferences = (BasePreferencesService)basePreferences;
            _application = (Application)application;
        }

        public async Task<bool> TryAutologin()
        {
            try
            {
                // Autologin needs a saved token, a saved user and the commitments and tutorials
                // flag; without all three it returns false without touching the session.
                if (_basePreferences.RememberMe != null && _basePreferences.UserAuth != null && _basePreferences.CommitmentsAndTutorialsShown)
                {
                    _serviceClient.SetAuthToken("X-Brasalia-Token", _basePreferences.RememberMe.BrasaliaToken);
                    _runtimeSettings.Session.CurrentUser = _basePreferences.UserAuth;
                    _runtimeSettings.Session.CurrentClub = _basePreferences.ClubAuth;
                    _runtimeSettings.Session.CurrentUserProfile = _basePreferences.UserProfile;
                    _runtimeSettings.Session.CurrentClubSettings = _basePreferences.ClubSettings;
                    // ToArray throws if the saved ProductTypes is null, and like any exception in
                    // this block that makes the method return false.
                    _runtimeSettings.Session.ProductTypes = _basePreferences.ProductTypes.ToArray();
                    _runtimeSettings.AppSettings = _basePreferences.AppSettings;
                    _runtimeSettings.ContentProviders = _basePreferences.ContentProviders;
                    _runtimeSettings.LoadSavedData();
                    _navigation.InitializeBottomTabs();
                    // The profile locale takes precedence over the club locale; with no user
                    // locale and null ClubSettings this throws, which also yields false.
                    _localization.CurrentLanguageCode = _basePreferences.UserLocale ?? _basePreferences.ClubSettings.Locale;
                    _application.SetupLocalizationOverrides();
                    // Started without awaiting, so the home page is shown from cached data while
                    // the server refresh runs as a thread-pool task.
                    ProceedBackgroundLogin();
                    return await _application.ShowHomePage();
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Background login for users that did not sign out
        /// </summary>
        public Task ProceedBackgroundLogin(bool collectStats = true)
        {
            // Exceptions inside the lambda fault the returned task instead of reaching the caller
            // directly.
            return Task.Run(async () =>
            {
                // Requires Session.CurrentUser to be set, as TryAutologin does before calling
                // this.
                var userId = _runtimeSettings.Session.CurrentUser.Id;
                var response = await new SessionsController().SwitchAccountAsync(new Member.Base.Api.Models.Sessions.SwitchAccount.Request
                {
                    UserId = userId
                });

                if (response.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
                {
                    // The sync is marshalled to the main thread because it resets navigation tabs
                    // and may push an alert page.
                    await Device.InvokeOnMainThreadAsync(() => SyncAppSettings(response, collectStats));
                }
                else if (!_configuration.AllowOfflineMode)
                {
                    // With offline mode allowed a failed switch is ignored and the cached session
                    // stays in use; otherwise the user is logged out with a diagnostic string
                    // holding the status code and exception.
                    LogOut(true, $"ProceedBackgroundLogin::SwitchAccountAsync::StatusCode{response.StatusCode}::Exception::{response.Exception}");
                }
            });
        }

        public async Task SyncAppSettings(Member.Base.Api.Models.Sessions.SwitchAccount.Response response, bool collectStats = true)
        {
            Microsoft.AppCenter.AppCenter.SetUserId(response.User.Email);
            // The token from the switch response replaces the stored one, on the client and in
            // preferences, before the four requests below are made.
            _serviceClient.SetAuthToken("X-Brasalia-Token", response.Identity.BrasaliaToken);
            _basePreferences.RememberMe = new Models.Settings.RememberMe { BrasaliaToken = response.Identity.BrasaliaToken };

            // The four requests run one after another; all must succeed, or nothing in the session
            // or preferences is updated.
            var clubSettings = await new ClubsController().SettingsAsync();
            var shopCategories = await new ContentProviderProductTypesController().IndexAsync();
            var user = await new ProfileController().ShowAsync();
            var appSettings = await new MobileApplicationsController().SettingsAsync();

            if (clubSettings.IsSuccessStatusCode && shopCategories.IsSuccessStatusCode && user.IsSuccessStatusCode && appSettings.IsSuccessStatusCode)
            {
                // The initial app sync is awaited before any session field is replaced.
                await _application.InitialAppSync();

                var rs = _runtimeSettings.Session;
                rs.CurrentUser = response.User;
                rs.CurrentUserProfile = user.User;
                rs.CurrentClub = response.Club;
                rs.CurrentClubSettings = clubSettings.Settings;
                rs.ProductTypes = shopCategories.ProductTypes;
                _runtimeSettings.AppSettings = appSettings;
                _runtimeSettings.Locations.UpdateCurrentLocation();
                _runtimeSettings.LinkedClients.UpdateLinkedClients();
                _navigation.InitializeBottomTabs();

                // Preferences are written from the just-updated session, so the next TryAutologin
                // restores this same data.
                _basePreferences.UserAuth = rs.CurrentUser;
                _basePreferences.ClubAuth = rs.CurrentClub;
                _basePreferences.ClubSettings = rs.CurrentClubSettings;
                _basePreferences.ProductTypes = rs.ProductTypes.ToList();
                _basePreferences.UserLocale = rs.CurrentUserProfile.Locale;
                _basePreferences.UserProfile = rs.CurrentUserProfile;
                _basePreferences.AppSettings = appSettings;
                _basePreferences.ContentProviders = _runtimeSettings.ContentProviders;
                // Same rule as in TryAutologin: profile locale first, then club locale.
                _localization.CurrentLanguageCode = rs.CurrentUserProfile.Locale ?? rs.CurrentClubSettings.Locale;
                _application.SetupLocalizationOverrides();

                if (collectStats)
                {
                    StatsController.TrackAppOpen();
                }

                _pushNotification.Subscribe(response.User.Id);
            }
            else
            {
                // If any request failed, an alert page is pushed modally; its retry command calls
                // SyncAppSettings again with the same response and flag, so the user can retry
                // until all four requests succeed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var alertPage = Resolver.Resolve<AlertPage>();
                    alertPage.TryAgainCommand = new Command(()=>SyncAppSettings(response, collectStats));
                    await _application.NavigationProxy.PushModalAsync(alertPage);
                });
            }
        }

        public async Task CleanAccountAsync()
        {
            // The server session is destroyed first; then preferences, runtime state, the service
            // client, local tables and cached files are cleared in that order.
            await new SessionsController().DestroyAsync();
            _basePreferences.LogOut();
            _runtimeSettings.Reset();
            _serviceClient.ResetClient();
            Resolver.Resolve<IRepository>().ClearTables();
            Resolver.Resolve<FileDownloader>().LoadCachedFiles(true);
        }

        /// <summary>
        /// It will clear all user cache and tokens
        /// </summary>
        /// <param name="systemLogout">false if user manually logged out (from UI)</param>
        public async void LogOut(bool systemLogout = true,string diagnosticText = null)
        {
            // The event is tracked before any state is cleared; systemLogout is true for forced
            // logouts such as a failed background login.
            StatsController.TrackLogoutEvent(systemLogout, diagnosticText);

            // The user id is read before CleanAccountAsync resets the runtime settings, because
            // unsubscribing from push notifications needs it.
            var userId = _runtimeSettings.Session.CurrentUser.Id;
            _pushNotification.Unsubscribe(userId);
            Microsoft.AppCenter.AppCenter.SetUserId(string.Empty);

            await CleanAccountAsync();

            // Language reset and the switch to the login page run on the main thread once cleanup
            // has finished; callers of this async void method cannot await that point.
            Device.BeginInvokeOnMainThread(() =>
            {
                _localization.CurrentLanguageCode = null;
                _application.ShowLoginPage(false);
            });
        }
    }
}
