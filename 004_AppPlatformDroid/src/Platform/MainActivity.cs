/*
 * Base Android activity that starts Xamarin.Forms and the app, and routes Android lifecycle, back,
 * permission and link events into it. OnCreate runs a fixed startup order with empty virtual hooks
 * for subclasses, then loads the Forms application and handles any app link in the launch data.
 * Resume and pause raise the Resumed and Paused events and tell the resolved Forms application it
 * was maximized or minimized. New intents go first to the app link service and otherwise to the
 * application's URL handler.
 */
using System;
using App.Platform.Forms;
using App.Platform.Ioc;
using App.Platform.Providers;
using App.Platform.Services.AppLinkService;
using Xamarin.Forms;
using FFImageLoading.Forms.Platform;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android.AppLinks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace App.Platform.Droid.Platform
{
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// When this is set and returns true, the back press is consumed; false or null lets the
        /// base activity handle it.
        /// </summary>
        public Func<bool> BackButtonCallback;

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            if (BackButtonCallback != null)
            {
                if (BackButtonCallback())
                {
                    return;
                }
            }

            base.OnBackPressed();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Forms, the image loading renderer, Essentials and app links must be initialised
            // before the app code below uses them.
            Xamarin.Forms.Forms.Init(this, bundle);
            CachedImageRenderer.Init(true);

            Xamarin.Essentials.Platform.Init(this, bundle);
            AndroidAppLinks.Init(this);

            // FormsApplication must be set by this point, since the next lines call into it; the
            // base hook leaves it unset.
            InitializeApp();

            FormsApplication.InitializeDependencies();
            InitializePushNotifications();

            FormsApplication.OnConfigured();

            LoadApplication(FormsApplication);

            // A saved bundle takes precedence over the launch intent's extras when looking for an
            // app link.
            HandleAppLink(bundle ?? Intent?.Extras);

            SetupResourceClasses();
        }

        protected virtual void InitializeApp()
        {
        }

        public override void Finish()
        {
            // Finishing only sends the task to the background, so this call does not close the
            // activity.
            this.MoveTaskToBack(true);
        }

        protected virtual void InitializePushNotifications()
        {
        }

        protected virtual void SetupResourceClasses()
        {
        }

        protected virtual void InitializeInApps()
        {
        }

        protected App.Platform.Forms.Application FormsApplication
        {
            get;
            set;
        }

        protected override void OnResume()
        {
            base.OnResume();
            this.Resumed();

            Resolver.Resolve<App.Platform.Forms.Application>()
                    .TriggerApplicationMaximized();
        }

        protected override void OnPause()
        {
            base.OnPause();
            this.Paused();

            Resolver.Resolve<App.Platform.Forms.Application>().TriggerApplicationMinimized();
        }

        protected override void OnActivityResult(int requestCode,
                                                 Result resultCode,
                                                 Intent data)
        {
            base.OnActivityResult(requestCode,
                                  resultCode,
                                  data);
        }

        public override void OnRequestPermissionsResult(int requestCode,
                                                        string[] permissions, [GeneratedEnum]
                                                        global::Android.Content.PM.Permission[]
                                                            grantResults)
        {
            // Forwarding the result lets Essentials complete the permission requests it started.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode,
                                                                   permissions,
                                                                   grantResults);
            base.OnRequestPermissionsResult(requestCode,
                                            permissions,
                                            grantResults);
        }

        /// <summary>
        /// Both events start with empty handlers, so raising them without subscribers is valid.
        /// </summary>
        public event Action Paused = () => { };
        public event Action Resumed = () => { };

        public bool HandleAppLink(Bundle bundle)
        {
            try
            {
                if ((bundle != null) &&
                    bundle.ContainsKey("applink"))
                {
                    // An invalid or missing link string throws; the exception is logged and the
                    // method returns false.
                    var link = new Uri(bundle.GetString("applink"));

                    Resolver.Resolve<IAppLinkService>()
                            .OpenLink(link);

                    return true;
                }
            }
            catch (Exception exc)
            {
                Resolver.Resolve<ILoggingServiceProvider>()
                        .Debug(exc.Message,
                               exc);
            }

            return false;
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            if (intent == null)
            {
                return;
            }

            // An app link in the extras wins. Otherwise the intent's data URI, if there is one,
            // goes to the application as a string.
            if (HandleAppLink(intent.Extras))
            {
                return;
            }


            if (intent.Data == null)
            {
                return;
            }

            this.FormsApplication.HandleUrl(intent.Data.ToString());
        }
    }
}
