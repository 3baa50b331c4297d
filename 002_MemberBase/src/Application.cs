/*
 * Registers the member app's services and page overrides, then drives the start-up screens from
 * login through pending confirmations to a flyout root of menu and home page.
 * InitializeDependencies fills the container and installs it as the global Resolver, through which
 * every other method here obtains services and pages. ShowCommitmentPage shows pending
 * confirmations one at a time in a fixed order and awaits each result, and a decline logs the user
 * out. MasterPage is set by ShowRootPage and then used by SetDetailPage and the flyout handler.
 * Subclasses customise start-up through the virtual switches, SetupPageOverrides and
 * RegisterProgressivePages.
 */
using App.Platform.Api.Network;
using App.Platform.Forms;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleDI;
using App.Platform.Providers;
using App.Platform.Services;
using App.Platform.Services.LauncherService;
using App.Platform.Services.Navigation;
using App.Platform.Services.PreferenceService;
using App.Platform.Utils;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models.Confirmations.Index;
using Member.Base.Api.Models.MobileApplications.Settings;
using Member.Base.Api.Models.Serialize.Confirmation;
using Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Member.Base.Api.Models.Serialize.MobileApplicationWorkout;
using Member.Base.Api.Models.Versions.Check;
using Member.Base.Pages;
using Member.Base.Pages.Auth;
using Member.Base.Pages.Commitment;
using Member.Base.Pages.Home;
using Member.Base.Pages.Menu;
using Member.Base.Pages.Services;
using Member.Base.Pages.ServicePackage;
using Member.Base.Pages.Schedule;
using Member.Base.Pages.Trainers;
using Member.Base.Services;
using Member.Base.Services.SettingsService;
using Member.Base.Api;
using Plugin.Calendars.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using ContentPage = App.Platform.Forms.Pages.ContentPage;
using NavigationPage = App.Platform.Forms.Pages.NavigationPage;
using NavigationService = Member.Base.Services.NavigationService;
using Index = Member.Base.Api.Models.Serialize.Confirmation.Index;
using Section = Member.Base.Api.Models.Serialize.MobileApplicationSection.Section;
using Button = Member.Base.Api.Models.Serialize.MobileApplicationWorkout.Button;
using Request = Member.Base.Api.Models.Versions.Check.Request;

namespace Member.Base
{
    public class Application : App.Platform.Forms.Application
    {
        /// <summary>
        /// Names of the style dictionaries passed to ApplyStyleDictionary when the app is
        /// configured.
        /// </summary>
        private readonly string[] _defaultCollection = new[]
        {
            "Variables", "Styles", "Submenu", "Toolbar", "BottomToolbar"
        };

        public override void OnConfigured()
        {
            base.OnConfigured();

            // Localization and styles are applied before any page is shown; ShowLoginPage is async
            // void, so OnConfigured moves on to push registration without waiting for login to
            // finish.
            SetupLocalization();
            ApplyStyleDictionary(_defaultCollection);
            NavigationService.InitializeAsync();
            ShowLoginPage();
            TryRegisteringForPushNotifications();
        }

        public override SimpleContainer InitializeDependencies()
        {
            var container = base.InitializeDependencies();
            
            container.RegisterSingle<INavigationService, NavigationService>();
            container.RegisterSingle<IConfiguration, Api.Configuration>();

            // One Localization instance is registered under its concrete type and under
            // ILocalization, so code resolving either gets the same object and sees the same title
            // overrides.
            var localization = new Localization();
            container.RegisterSingle(localization);
            container.RegisterSingle<ILocalization>(localization);
            container.RegisterSingle<IRuntimeSettingsService, RuntimeSettingsService>();
            
            container.RegisterSingle<IServiceClient, ModernJsonClient>();
            container.Register<App.Platform.Forms.Pages.Documents.PreviewPage, App.Platform.Forms.Pages.Documents.QuickLookPreviewPage>();
            // Subclass page overrides go into the same container before it becomes the resolver,
            // so their mappings are in place for every later resolve.
            SetupPageOverrides(container);
            
            // These run only after all registrations, so the resolver and the DependencyService
            // registrator both see the complete set of types.
            Resolver.ResetResolver();
            Resolver.SetResolver(container.GetResolver());
            DependencyService.Get<IDependencyRegistrator>().UpdateTypes(container);
            return container;
        }

        /// <summary>
        /// The push token is ignored at this level.
        /// </summary>
        public override void OnPushNotificationTokenObtained(string deviceToken)
        {
        }

        #region MasterPage

        /// <summary>
        /// Null until ShowRootPage runs; SetDetailPage and the flyout handler dereference it.
        /// </summary>
        public FlyoutPage MasterPage { get; set; }

        /// <summary>
        /// pageType must resolve to a ContentPage, because a null page makes UpdateView throw. The
        /// tab index is reset to -1 and the bar colour to default, since a flyout page is not a
        /// tab.
        /// </summary>
        public void SetDetailPage(Type pageType, Action<object> callback = null)
        {
            NavigationService.CurrentTabIndex = -1;
            NavigationService.BarColor = default(Color);

            var page = Resolver.Resolve(pageType) as ContentPage;

            // The callback runs before UpdateView, so data it sets on the page is already there
            // when the view is built.
            callback?.Invoke(page);
            
            page.UpdateView();
            MasterPage.Detail = new NavigationPage(page, NavigationBarLeftButton.Back);
            MasterPage.IsPresented = false;
            page.UpdateTabBar();

            // The analytics event and the debug log both use the concrete page type name.
            Resolver.Resolve<IAnalyticsServiceProvider>().TrackEvent(page.GetType().Name, null);
            Resolver.Resolve<ILoggingServiceProvider>().Debug(page.GetType().Name);
        }

        #endregion

        #region Public Pages

        /// <summary>
        /// Returns false when a confirmation was declined, and in that case ShowCommitmentPage has
        /// already logged out.
        /// </summary>
        public async Task<bool> ShowHomePage()
        {
            if (await ShowCommitmentPage())
            {
                ShowRootPage();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a fresh FlyoutPage on each call. If a startHomePage type is given, it must
        /// resolve to a ContentPage or the cast throws. The home page is returned to the caller.
        /// </summary>
        public virtual ContentPage ShowRootPage(Type startHomePage = null)
        {
            var menuPage = Resolver.Resolve<MenuPage>();

            var homePage = startHomePage != null 
                ? (ContentPage)Resolver.Resolve(startHomePage)
                : Resolver.Resolve<HomePage>();
  
            MasterPage = new FlyoutPage {Flyout = menuPage, Detail = new NavigationPage(homePage, NavigationBarLeftButton.Back)};
            MasterPage.PropertyChanged += MasterPageOnPropertyChanged;

            SetMainPage(MasterPage);

            // Only a home page that takes an EmptyIntent gets SetIntent; the menu always gets it,
            // after the flyout has become the main page.
            if (homePage is IAsyncPage<EmptyIntent> p)
            {
                p.SetIntent(null);
            }
            menuPage.SetIntent(null);
            return homePage;
        }

        /// <summary>
        /// When the flyout opens or closes, the top ContentPage restyles its navigation bar for the
        /// new IsPresented state.
        /// </summary>
        private void MasterPageOnPropertyChanged(object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == FlyoutPage.IsPresentedProperty.PropertyName)
            {
                if (NavigationService.TopPage is ContentPage cp)
                {
                    cp.UpdateNavigationBarStyle(MasterPage.IsPresented);
                }
            }
        }

        #endregion

        
        /// <summary>
        /// HealthCommitmentStatement and Induction share the web view page. Types not listed return
        /// null, and the caller skips them.
        /// </summary>
        private BaseCommitmentPage GetCommitmemtPageForConfirmation(Index confirmation)
        {
            switch (confirmation.ActualConfirmationType)
            {
                case Index.ActualConfirmationTypeEnum.TermsAndConditions:
                    return Resolver.Resolve<CommitmentPage>();
                case Index.ActualConfirmationTypeEnum.HealthCommitmentStatement:
                    return Resolver.Resolve<WebViewCommitmentPage>();
                case Index.ActualConfirmationTypeEnum.Induction:
                    return Resolver.Resolve<WebViewCommitmentPage>();
                 case Index.ActualConfirmationTypeEnum.MemberPin:
                    return Resolver.Resolve<MemberPinCommitmentPage>();
                case Index.ActualConfirmationTypeEnum.TemporaryPassword:
                    return Resolver.Resolve<ChangeTemporaryPasswordCommitmentPage>();
                 case Index.ActualConfirmationTypeEnum.HomeLocation:
                    return Resolver.Resolve<SelectHomeClubCommitmentPage>();
                 case Index.ActualConfirmationTypeEnum.Questionnaire:
                    return Resolver.Resolve<QuestionnaireCommitmentPage>();
                 case Index.ActualConfirmationTypeEnum.ImageSlides:
                    return Resolver.Resolve<ImageSlidesCommitmentPage>();
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a one-item list holding a TermsAndConditions confirmation.
        /// </summary>
        private List<Index> TestConfirmations()
        {
            var list = new List<Index>();
            list.Add(new Index { Type = Index.TypeEnum.TermsAndConditions});
            return list;
        }

        public virtual async Task<bool> ShowCommitmentPage()
        {

            var pendingConfirmations = await new ConfirmationsController().IndexAsync(null);
            // A null list counts as nothing pending: the result is true and no tutorial is shown.
            if (pendingConfirmations.Confirmations == null)
                return true;
            // Confirmations are shown in this order whatever order the server returns, so a home
            // location is always chosen first.
            var order = new[]
            {
                Index.ActualConfirmationTypeEnum.HomeLocation,
                Index.ActualConfirmationTypeEnum.TermsAndConditions,
                Index.ActualConfirmationTypeEnum.HealthCommitmentStatement,
                Index.ActualConfirmationTypeEnum.Induction,
                Index.ActualConfirmationTypeEnum.MemberPin,
                Index.ActualConfirmationTypeEnum.TemporaryPassword,
                Index.ActualConfirmationTypeEnum.Questionnaire,
                Index.ActualConfirmationTypeEnum.ImageSlides
            };
            foreach (var actualConfirmationType in order)
            {
                // Only the first confirmation of each type is shown; further ones of the same type
                // are skipped.
                var confirmation =
                    pendingConfirmations.Confirmations.FirstOrDefault(x => x.ActualConfirmationType == actualConfirmationType);

                if (confirmation != null)
                {
                    var page = GetCommitmemtPageForConfirmation(confirmation);
                    if (page != null)
                    {
                        // The page gets its confirmation and builds its view before it becomes the
                        // main page, then the loop waits for the user's answer.
                        page.Confirmation = confirmation;
                        page.UpdateView();
                        SetMainPage(page);
                        var result = await page.WaitForResult();
                        if (!result)
                        {
                            // On a decline the user is logged out with this reason, and any later
                            // confirmations in the order are not shown.
                            Resolver.Resolve<UserConfigService>().LogOut(true, "ShowCommitmentPage::Decline");
                            return false;
                        }
                    }
                }
            }

            // The tutorial follows if any pending confirmation is of an ordered type other than
            // ImageSlides and tutorial assets exist. For example, a list holding only ImageSlides
            // shows no tutorial, while one holding MemberPin does. The tutorial's result is
            // ignored.
            if (pendingConfirmations.Confirmations.Any(x => x.ActualConfirmationType != Index.ActualConfirmationTypeEnum.ImageSlides && order.Contains(x.ActualConfirmationType)) && UIConfig.TutorialAssets != null)
            {
                var page = Resolver.Resolve<TutorialCommitmentPage>();
                SetMainPage(page);
                await page.WaitForResult();
            }
            return true;
        }

        public virtual async Task InitialAppSync()
        {
            // Locations are initialised before linked clients, one after the other.
            var settings = Resolver.Resolve<IRuntimeSettingsService>();
            await settings.Locations.Initialize();
            await settings.LinkedClients.Initialize();
        }

        /// <summary>
        /// Default switches for subclasses to override; ShouldShowGettingStartedPage and
        /// ShouldUseOAuthLogin steer ShowLoginPage.
        /// </summary>
        public virtual bool ShouldShowGettingStartedPage => true;

        public virtual bool ShouldShowCommitmentPage()
        {
            return true;
        }

        public virtual bool ShouldShowTutorialPage => false;

        public virtual bool ShouldUseOAuthLogin => false;

        public virtual bool ShouldShowMultiloginPage()
        {
            return true;
        }

        public virtual async void ShowLoginPage(bool doNotShowGettingStartedPage = false)
        {
            // The stub page is set only when no main page exists yet, so the screen is not empty
            // while auto-login runs.
            var stubPage = Resolver.Resolve<StubPage>();
            if (Xamarin.Forms.Application.Current.MainPage == null)
            {
                Xamarin.Forms.Application.Current.MainPage = stubPage;
            }

            var connectivity = Resolver.Resolve<ConnectivityService>();
            if (connectivity.IsInternetAvailable)
            {
                var autoLogged = await Resolver.Resolve<UserConfigService>().TryAutologin();
                if (!autoLogged)
                {
                    // If auto-login fails, the getting started page is awaited until it returns a
                    // result, and only then is a login page shown. The doNotShowGettingStartedPage
                    // flag skips that page.
                    if (!doNotShowGettingStartedPage && ShouldShowGettingStartedPage)
                    {
                        await ShowGettingStartedPage();
                    }


                    if (ShouldUseOAuthLogin)
                    {
                        SetMainPage(Resolver.Resolve<OAuthLoginPage>());
                    }
                    else
                    {
                        SetMainPage(Resolver.Resolve<LoginPage>());
                    }
                }
            }
            else
            {
                // With no internet, a modal alert offers a retry. The retry runs this whole method
                // again with the same flag.
                var alert = Resolver.Resolve<AlertPage>();
                alert.TryAgainCommand = new Command(() => ShowLoginPage(doNotShowGettingStartedPage));
                await NavigationProxy.PushModalAsync(alert);
            }
        }

        public async Task ShowGettingStartedPage()
        {
            var gettingStartedPage = Resolver.Resolve<GettingStartedPage>();
            // The custom signup URL is loaded before the page becomes the main page.
            gettingStartedPage.LoadCustomSignupUrl();
            SetMainPage(gettingStartedPage);
            await gettingStartedPage.WaitForResult();
        }

        public async Task CheckForNewVersion()
        {
            var configuration = Resolver.Resolve<IConfiguration>();
            var versionsController = new VersionsController();
            // Any runtime platform other than iOS is reported as Android.
            var versionResult = await versionsController.CheckAsync(new Request
            {
                App = configuration.App,
                Platform = (Request.PlatformEnum) Enum.Parse(typeof(Request.PlatformEnum), Device.RuntimePlatform == "iOS" ? "Ios" : "Android")
            });

            // System.Version compares each part as a number, so a current version of 1.4.0 is
            // older than a server version of 1.10.0 and the alert is shown.
            Version.TryParse(configuration.Version, out var currentVersion);
            Version.TryParse(versionResult.Version, out var serverVersion);
            if (serverVersion > currentVersion)
            {
                var alert = Resolver.Resolve<Localization>().LoginPage.OutdatedVersionAlert;
                await MainPage.DisplayAlert(alert.Title, alert.Text, alert.ConfirmButton);

                // The server's URL is opened only after the user dismisses the alert.
                await Resolver.Resolve<ILauncherService>().TryOpenAsync(versionResult.Url);
            }
        }

        /// <summary>
        /// Hook called from InitializeDependencies before the container becomes the resolver; it is
        /// empty here.
        /// </summary>
        public virtual void SetupPageOverrides(IDependencyContainer c)
        {
            
        }

        /// <summary>
        /// Delegates to the login page's own version check; as an async void, any failure is not
        /// returned to the caller.
        /// </summary>
        public override async void BackdoorCheckVersion()
        {
            await Resolver.Resolve<LoginPage>().CheckForNewVersion();
        }

        public override void BackdoorLoginAsUser(string email)
        {
            Resolver.Resolve<LoginPage>().BackdoorLoginAsUser(email);
        }

        /// <summary>
        /// Points the settings and the service client at the new server; the client starts over
        /// without a session.
        /// </summary>
        protected override void InitializeServiceClient(string baseUrl)
        {
            Resolver.Resolve<IConfiguration>().BaseUrl = baseUrl;
            Resolver.Resolve<IServiceClient>().ResetClient();
        }

        /// <summary>
        /// Sets two UIConfig layout flags and maps seven page types to their progressive variants.
        /// Calling it from SetupPageOverrides puts these mappings in the container before it
        /// becomes the resolver.
        /// </summary>
        protected void RegisterProgressivePages(IDependencyContainer c)
        {
            UIConfig.IsProgressiveBottomBar = true;
            UIConfig.IsSocialsOnMenuLayout = true;
            
            c.Register<OccurrencePage, ProgressiveOccurrencePage>();
            c.Register<ServicePage, ProgressiveServicePage>();
            c.Register<ServicePackagePage, ProgressiveServicePackagePage>();
            c.Register<TrainerPage, ProgressiveTrainerPage>();
            c.Register<HomePage, ProgressiveHomePage>();
            c.Register<BookingTrainerPage, ProgressiveBookingTrainerPage>();
            c.Register<ClientServicePackagePage, ProgressiveClientServicePackagePage>();
        }
        
        protected override async void OnResume()
        {
            base.OnResume();
            var prefs = (BasePreferencesService) Resolver.Resolve<PreferencesService>();
            // Confirmations are checked again on resume only when a remembered login or stored
            // auth exists.
            if (prefs.RememberMe != null || prefs.UserAuth != null)
            {
                // The root is rebuilt only when every confirmation was accepted and a commitment
                // page is still the main page. If nothing was pending, the current screen stays as
                // it is.
                if (await ShowCommitmentPage() && MainPage is BaseCommitmentPage)
                {
                    ShowRootPage();
                }
            }
        }

        /// <summary>
        /// Titles sent by the server replace the localized defaults. A missing entry or a null
        /// Title keeps the default: with only a Classes section titled "Studio", ServicesPage.Title
        /// becomes "Studio" and the trainers title is left unchanged.
        /// </summary>
        public virtual void SetupLocalizationOverrides()
        {
            var settings = Resolver.Resolve<IRuntimeSettingsService>().AppSettings;
            var localization = Resolver.Resolve<Localization>();
            if (settings.Sections != null)
            {
                localization.ServicesPage.Title = settings.Sections
                    .FirstOrDefault(x => x.Section == Section.Classes)?.Title ?? localization.ServicesPage.Title;
                
                localization.ServicePackagesPage.Title = settings.Sections
                    .FirstOrDefault(x => x.Section == Section.Products)?.Title ?? localization.ServicePackagesPage.Title;
                
                localization.SchedulePage.ClubScheduleTitle = settings.Sections
                    .FirstOrDefault(x => x.Section == Section.Timetable)?.Title ?? localization.SchedulePage.ClubScheduleTitle;
                
                localization.TrainersPage.Title = settings.Sections
                    .FirstOrDefault(x => x.Section == Section.Trainers)?.Title ?? localization.TrainersPage.Title;
            }
            
            if (settings.Workouts != null)
            {
                localization.WorkoutsPage.Title = settings.Workouts
                    .FirstOrDefault(x => x.Button == Button.Workouts)?.Title ?? localization.WorkoutsPage.Title;

                localization.AnnouncementsPage.Title = settings.Workouts
                    .FirstOrDefault(x => x.Button == Button.MediaFiles)?.Title ?? localization.AnnouncementsPage.Title;

                localization.StopwatchPage.Title = settings.Workouts
                    .FirstOrDefault(x => x.Button == Button.Stopwatch)?.Title ?? localization.StopwatchPage.Title;
            }
        }

        public virtual void SetupLocalization()
        {
            // Clears the current language code; subclasses can override this to set their own.
            Resolver.Resolve<Localization>().CurrentLanguageCode = null;
        }

        /// <summary>
        /// The base member app turns Firebase on.
        /// </summary>
        protected override bool ShouldUseFirebase => true;
    }
}
