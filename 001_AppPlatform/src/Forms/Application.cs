/*
 * Supplies the shared base for the Xamarin.Forms application: lifecycle events, test backdoors
 * that swap container registrations, and dependency setup. InitializeDependencies builds the
 * SimpleContainer, OnConfigured then initialises storage, calendars, App Center and the navigation
 * service, and OnStart starts push notifications, raises OnApplicationStarted and loads cached
 * downloads. Services are fetched through the static Resolver, so they have to be registered
 * before any of these methods run. Subclasses choose Firebase use, orientations, font scale and
 * the service client through virtual members, while main-page changes, URL handling and app links
 * go through resolved services.
 */
using App.Platform.Api.Network;
using App.Platform.Forms;
using App.Platform.Forms.FSS;
using App.Platform.Forms.FSS.Renderers;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleDI;
using App.Platform.Media.Audio;
using App.Platform.Providers;
using App.Platform.Services;
using App.Platform.Services.AnalyticsService;
using App.Platform.Services.AppLinkService;
using App.Platform.Services.DatabaseService;
using App.Platform.Services.LauncherService;
using App.Platform.Services.LoggingService;
using App.Platform.Services.Navigation;
using App.Platform.Services.PaymentsService;
using App.Platform.Services.PushNotificationService;
using App.Platform.Services.ResourceService;
using App.Platform.Utils;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace App.Platform.Forms
{
	public abstract class Application : Xamarin.Forms.Application
	{
		#region Events

		/// <summary>
		/// Every event starts with an empty handler, so raising it with no subscribers does not
		/// throw.
		/// </summary>
		public event Action<object> OnApplicationStarted = _ => { };

		public event Action OnApplicationMinimized = () => { };

		public event Action OnApplicationMaximized = () => { };

		public Action BeforeMainPageChanged = () => { };

		public Action AfterMainPageChanged = () => { };

		public event Action OrientationChanged = () => { };

		public event Action PushNotificationTokenRequested = () => { };

		#endregion

		#region Backdoors

		public virtual void BackdoorSetBaseURL(String baseUrl) => this.InitializeServiceClient(baseUrl);

		public virtual void BackdoorSetClock(String timeString)
		{
			// On a parse failure time stays default(DateTime), and the clock is still set to that
			// value.
			DateTime.TryParse(timeString, out var time);
			Resolver.Resolve<Clock>().Set(time);
		}

		public virtual void BackdoorCheckVersion() {}

		public virtual void BackdoorDisableSound()
		{
			Resolver.Resolve<IDependencyContainer>().Register<ISoundPlayer, DummySoundPlayer>();
			Resolver.Resolve<IDependencyContainer>().Register<IMusicPlayer, DummyMusicPlayer>();
		}

		protected IServiceClient workingServiceClient;

		/// <summary>
		/// Keeps the live client so BackdoorEnableInternet can put it back; enabling relies on this
		/// having run first.
		/// </summary>
		public virtual void BackdoorDisableInternet()
		{
			this.workingServiceClient = Resolver.Resolve<IServiceClient>();
			Resolver.Resolve<IDependencyContainer>().Register<IServiceClient, DummyServiceClient>();
		}

		public virtual void BackdoorEnableInternet() => Resolver.Resolve<IDependencyContainer>().Register(this.workingServiceClient);

		public virtual void BackdoorLoginAsUser(String email) {}

		#endregion

		/// <summary>
		/// Casts the running Xamarin.Forms application, so it throws if Current is some other
		/// Application type.
		/// </summary>
		public static Application Instanse => (Application) Current;

		public virtual Boolean StyleSheetEnabled { get; set; } = true;

		public virtual Boolean GlobalStylesEnabled { get; set; }

		public virtual Double GlobalFontScale() => 1;

		public Boolean ApplicationStarted { get; set; } = false;

		/// <summary>
		/// Services are resolved here, so the container must already be built; NavigationService
		/// stays null until this runs.
		/// </summary>
		public virtual void OnConfigured()
		{
			Device.SetFlags(new[]
				{
					"Shapes_Experimental"
				});
			Resolver.Resolve<ISqliteStorage>().Initialize();
			this.InitializeCalendars();
			this.InitializeAppCenter();
			this.NavigationService = Resolver.Resolve<INavigationService>();
		}

		protected INavigationService NavigationService;

		protected override void OnStart()
		{
			base.OnStart();
			// The subclass's ShouldUseFirebase choice is passed on when push notifications are
			// initialised.
			Resolver.Resolve<IPushNotificationService>().Initialization(this.ShouldUseFirebase);
			this.ApplicationStarted = true;
			this.OnApplicationStarted(this);
			Resolver.Resolve<FileDownloader>().LoadCachedFiles(false);
		}

		/// <summary>
		/// Platform registrations come first through DependencyService, then the app domain and
		/// this instance as singletons, then auto-registration and explicit services.
		/// </summary>
		public virtual SimpleContainer InitializeDependencies()
		{
			var container = new SimpleContainer();

			DependencyService.Get<IDependencyRegistrator>().RegisterTypes(container);

			var domain = new AppDomain();
			container.AppDomain = domain;

			container.RegisterSingle(domain);
			container.RegisterSingle(this);

			container.AutoregisterImplementations();

			container.RegisterSingle<INavigationService, NavigationService>();

			// Both logging services are registered as a collection, so each one receives log calls
			// through the provider.
			container.RegisterCollection<ILoggingService, AppCenterLoggingService>();
			container.RegisterCollection<ILoggingService, DebugLoggingService>();

			container.RegisterCollection<IAnalyticsService, AppCenterAnalyticsService>();

			container.RegisterSingle<ILoggingServiceProvider, LoggingServiceProvider>();
			container.RegisterSingle<IAnalyticsServiceProvider, AnalyticsServiceProvider>();

			container.RegisterSingle<IStripe, global::App.Platform.Services.PaymentsService.Stripe>();

			container.Register<ILauncherService, LauncherService>();

			container.Register<IResourceDictionaryService, ResourceDictionaryService>();

			container.Register(typeof(ConnectivityService));

			return container;
		}

		protected virtual void InitializeServiceClient(String baseUrl) {}

		private void InitializeCalendars()
		{
			// Each calendar is constructed and discarded at once; no reference is kept.
			new ChineseLunisolarCalendar();
			new HebrewCalendar();
			new HijriCalendar();
			new JapaneseCalendar();
			new JapaneseLunisolarCalendar();
			new KoreanCalendar();
			new KoreanLunisolarCalendar();
			new PersianCalendar();
			new TaiwanCalendar();
			new TaiwanLunisolarCalendar();
			new ThaiBuddhistCalendar();
			new UmAlQuraCalendar();
		}

		public void SetMainPage(Page page)
		{
			Action setMainPageAction = () =>
				{
					this.BeforeMainPageChanged();

					this.MainPage = page;

					this.AfterMainPageChanged();
				};
			// Off the UI thread the page swap is queued and the method returns, so OpenLastLink
			// runs only when the page is set directly.
			if (Device.IsInvokeRequired)
			{
				Device.BeginInvokeOnMainThread(setMainPageAction);
				return;
			}
			else
			{
				setMainPageAction();
			}
			Resolver.Resolve<IAppLinkService>().OpenLastLink();
		}

		private void InitializeAppCenter()
		{
			var config = Resolver.Resolve<IConfiguration>();
			// The App Center secret combines the iOS and Android keys from configuration; a
			// missing AppCenter section leaves both values empty.
			AppCenter.Start($"ios={config.AppCenter?.IOS};android={config.AppCenter?.Android}", typeof(Analytics), typeof(Crashes));
			Crashes.GetErrorAttachments = this.GetErrorAttachmentsCallback;
		}

		private ErrorAttachmentLog[] GetErrorAttachmentsCallback(ErrorReport arg)
		{
			// The file name follows a day-month-year_hour-minute pattern taken from local time
			// when the report is sent.
			var attachmentName = $"logs_backup_" + $"{DateTime.Now:dd-MM-yyyy_HH-mm}.txt";
			var logsBackup = Resolver.Resolve<ILoggingServiceProvider>().GetLogsBackup();

			//Attachment for last crash
			var lastCrashAttachment = ErrorAttachmentLog.AttachmentWithText(logsBackup, attachmentName);
			return new[]
				{
					lastCrashAttachment
				};
		}

		public void TriggerApplicationMinimized() => this.OnApplicationMinimized();

		public void TriggerApplicationMaximized() => this.OnApplicationMaximized();

		public void ApplyStyleDictionary(String[] collection) => Resolver.Resolve<IResourceDictionaryService>().ApplyStylesFromEmbedded(this.Resources, collection);

		/// <summary>
		/// Asks each registered handler in turn and stops at the first that accepts the URL; false
		/// if none are registered or none accept it.
		/// </summary>
		public Boolean HandleUrl(String url)
		{
			if (Resolver.IsRegistered<IOpenUrlHandler>())
			{
				var handlers = Resolver.ResolveAll<IOpenUrlHandler>();
				foreach (var handler in handlers)
				{
					if (handler.HandleUrl(url))
					{
						return true;
					}
				}
			}

			return false;
		}

		protected override void OnAppLinkRequestReceived(Uri uri)
		{
			base.OnAppLinkRequestReceived(uri);
			Resolver.Resolve<IAppLinkService>().OpenLink(uri);
		}

		/// <summary>
		/// Fullscreen video allows all four orientations, while the default app orientations below
		/// are portrait only.
		/// </summary>
		public virtual InterfaceOrientations InterfaceOrientationsForFullscreenVideoPlayback => InterfaceOrientations.Portrait | InterfaceOrientations.PortraitUpsideDown
																		  | InterfaceOrientations.LandscapeLeft | InterfaceOrientations.LandscapeRight;

		public virtual InterfaceOrientations SupportedIntefaceOrientations => InterfaceOrientations.Portrait | InterfaceOrientations.PortraitUpsideDown;

		public void OnOrientationChanged() => this.OrientationChanged();

		protected virtual Boolean ShouldUseFirebase => false;

		public virtual void OnPushNotificationTokenObtained(String deviceToken) {}

		/// <summary>
		/// Does nothing unless a subclass turns on ShouldUseFirebase, which defaults to false.
		/// </summary>
		public void TryRegisteringForPushNotifications()
		{
			if (this.ShouldUseFirebase)
			{
				this.PushNotificationTokenRequested();
			}
		}
	}
}
