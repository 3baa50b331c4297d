// Stands in for the Android device: starts the app the way Android does (the application named in
// the manifest, then its launcher activity: OnCreate, OnStart, OnResume), pauses and stops it when
// its task goes to the background and brings it back on an intent, runs its main thread and passes
// it a user's commands through the text screen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Java.Interop;
using Xamarin.Forms.Platform.Android;

namespace AndroidHost
{
    public class AndroidDevice : IDisposable
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private readonly Instrumentation _instrumentation = new Instrumentation();
        private TextScreen _textScreen;
        private bool _stopped;

        public AndroidDevice()
        {
            Loop = new MainLoop();
        }

        public MainLoop Loop { get; }

        public Android.App.Application Application { get; private set; }

        public Activity Activity { get; private set; }

        /// <summary>
        /// How long the main thread must stay quiet before the screen counts as settled.
        /// </summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(300);

        public TimeSpan Limit { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Reads the manifest beside the app, makes its application and launcher activity and
        /// starts them on the main thread.
        /// </summary>
        public void Start(string manifestPath = null)
        {
            var manifest = XDocument.Load(manifestPath ?? Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            var application = manifest.Root.Element("application");
            var launcher = application.Elements("activity").First(a => a.Descendants("category")
                .Any(c => (string)c.Attribute(AndroidNs + "name") == "android.intent.category.LAUNCHER"));

            Loop.Invoke(() =>
            {
                var appType = FindType((string)application.Attribute(AndroidNs + "name"));
                Application = appType == null
                    ? new Android.App.Application()
                    : (Android.App.Application)Activator.CreateInstance(appType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                Application.OnCreate();

                Activity = (Activity)Activator.CreateInstance(FindType((string)launcher.Attribute(AndroidNs + "name")));
                _textScreen = new TextScreen(Activity);
                _instrumentation.CallActivityOnCreate(Activity, null);
                _instrumentation.CallActivityOnStart(Activity);
                _instrumentation.CallActivityOnResume(Activity);
                PointStripeAtServer();
            });
            WaitIdle();
        }

        /// <summary>
        /// The device's network reaches the Stripe stand-in on the club server (port 5080, or the
        /// port DEVICE_PORT_FORWARD sends it on to). The app's Stripe service sets its key when
        /// it is made, which resets Stripe.net's client, so it is made first.
        /// </summary>
        private static void PointStripeAtServer()
        {
            App.Platform.Ioc.Resolver.Resolve<App.Platform.Services.PaymentsService.IStripe>();
            var forward = Environment.GetEnvironmentVariable("DEVICE_PORT_FORWARD")?.Split(':');
            var port = forward?.Length == 2 ? forward[1] : "5080";
            Stripe.StripeConfiguration.StripeClient = new Stripe.StripeClient(
                Stripe.StripeConfiguration.ApiKey, null, null, $"http://127.0.0.1:{port}/stripe");
        }

        /// <summary>
        /// The app's class of that full name, from the assembly its namespace names.
        /// </summary>
        private static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            for (var end = name.LastIndexOf('.'); end > 0; end = name.LastIndexOf('.', end - 1))
            {
                try
                {
                    var type = Assembly.Load(name.Substring(0, end)).GetType(name);
                    if (type != null)
                        return type;
                }
                catch (FileNotFoundException)
                {
                }
            }

            throw new InvalidOperationException($"No class {name} in the app.");
        }

        public void WaitIdle() => Loop.WaitIdle(Quiet, Limit);

        /// <summary>
        /// The screen as it is now.
        /// </summary>
        public string Screen => Loop.Invoke(() => (Activity.IsInBackground ? "(the app is in the background)\n" : "") + _textScreen.Render());

        /// <summary>
        /// Runs one command line, lets the app settle and returns the screen, or what went wrong
        /// followed by the screen.
        /// </summary>
        public string Run(string line)
        {
            var parts = line.Trim().Split(' ', 2);
            var command = parts[0];
            var argument = parts.Length > 1 ? parts[1] : "";
            string error = null;

            // The items a shown list asked for come in before the command, as they do for a user
            // who sees the list before tapping.
            var asked = Loop.Invoke(() =>
            {
                _textScreen.Render();
                var more = _textScreen.AskedForMore;
                _textScreen.AskedForMore = false;
                return more;
            });
            if (asked)
                WaitIdle();

            Loop.Invoke(() =>
            {
                _textScreen.Render();
                switch (command)
                {
                    case "tap":
                        error = _textScreen.Tap(argument);
                        break;
                    case "type":
                        error = _textScreen.Type(argument);
                        break;
                    case "back":
                        if (!_textScreen.CancelDialog())
                            Activity.OnBackPressed();
                        break;
                    case "home":
                        // The Home key: the task goes to the background from any page.
                        Activity.MoveTaskToBack(true);
                        break;
                    case "swipe":
                        error = _textScreen.Swipe(argument);
                        break;
                    case "menu":
                        error = _textScreen.Menu();
                        break;
                    case "navigate":
                        error = _textScreen.Navigate(argument);
                        break;
                    case "intent":
                        BringBack(argument == "" ? null : NewIntent(argument));
                        break;
                    case "backdoor":
                        error = Backdoor(argument);
                        break;
                    case "screen":
                    case "":
                        break;
                    default:
                        error = $"unknown command: {command}";
                        break;
                }

                // As Android does once the task has gone to the background.
                if (Activity.IsInBackground && !_stopped)
                {
                    _stopped = true;
                    _instrumentation.CallActivityOnPause(Activity);
                    _instrumentation.CallActivityOnStop(Activity);
                }
            });

            WaitIdle();
            return (error == null ? "" : $"! {error}\n") + Screen;
        }

        /// <summary>
        /// A stopped activity comes back to the front as on Android: restart, start, the new
        /// intent, resume. The launcher's intent (none given) only brings the task back.
        /// </summary>
        private void BringBack(Intent intent)
        {
            if (_stopped)
            {
                _instrumentation.CallActivityOnRestart(Activity);
                _instrumentation.CallActivityOnStart(Activity);
            }

            if (intent != null)
                _instrumentation.CallActivityOnNewIntent(Activity, intent);

            if (_stopped)
            {
                _stopped = false;
                _instrumentation.CallActivityOnResume(Activity);
            }
        }

        /// <summary>
        /// A VIEW intent as `am start` makes one: its data URI, if any, then "--es key value"
        /// string extras.
        /// </summary>
        private static Intent NewIntent(string argument)
        {
            var parts = (" " + argument).Split(" --es ");
            var data = parts[0].Trim();
            var intent = new Intent("android.intent.action.VIEW", data == "" ? null : Android.Net.Uri.Parse(data));
            if (parts.Length > 1)
            {
                var extras = new Android.OS.Bundle();
                foreach (var extra in parts.Skip(1).Select(p => p.Split(' ', 2)))
                    extras.PutString(extra[0], extra.Length > 1 ? extra[1] : "");
                intent.PutExtras(extras);
            }
            return intent;
        }

        /// <summary>
        /// Calls the application's method exported under that name, as test tooling does.
        /// </summary>
        private string Backdoor(string argument)
        {
            var parts = argument.Split(' ', 2);
            var method = Application.GetType().GetMethods()
                .FirstOrDefault(m => m.GetCustomAttribute<ExportAttribute>()?.Name == parts[0]);
            if (method == null)
                return $"no backdoor {parts[0]}";

            method.Invoke(Application, new object[] { parts.Length > 1 ? parts[1] : "" });
            return null;
        }

        public void Dispose()
        {
            Loop.Dispose();
        }
    }
}
