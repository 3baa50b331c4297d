// Stands in for Xamarin.Forms.Platform.Android's platform services: the main-thread queue, timers,
// named sizes and the other services Xamarin.Forms asks the platform for.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    internal class AndroidPlatformServices : IPlatformServices
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly SynchronizationContext _mainThread;
        private readonly Thread _mainThreadId = Thread.CurrentThread;

        public AndroidPlatformServices(SynchronizationContext mainThread)
        {
            _mainThread = mainThread;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != _mainThreadId;

        /// <summary>
        /// Always light here, unlike Xamarin.Forms on Android, which follows the system's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _mainThread.Post(_ => action(), null);

        public Ticker CreateTicker() => new AndroidTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here, whereas Xamarin.Forms looks the name up among
        /// Android's colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await Client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorageFile();

        public void OpenUriAction(Uri uri) => Xamarin.Essentials.Launcher.TryOpenAsync(uri);

        /// <summary>
        /// Runs the callback on the main thread each interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                    timer.Dispose();
            }), null, interval, interval);
        }

        public void QuitApplication()
        {
        }

        /// <summary>
        /// There is no native view to measure: text takes 8 units a character on a 20 unit line,
        /// anything else 40 by 40.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
            // The size is estimated from text length, where Xamarin.Forms measures the native
            // view: "Hello" with width 360 gives 40 by 20, and 100 characters with width 360 give
            // 360 by 60.
            var size = text != null ? new Size(Math.Min(text.Length * 8, widthConstraint), 20 * Math.Max(1, Math.Ceiling(text.Length * 8 / Math.Max(widthConstraint, 1)))) : new Size(40, 40);
            return new SizeRequest(size, size);
        }

        private class AndroidTicker : Ticker
        {
            private readonly AndroidPlatformServices _services;
            private Timer _timer;

            public AndroidTicker(AndroidPlatformServices services)
            {
                _services = services;
            }

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => _services.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// Files of the application's store, kept in the app data folder.
        /// </summary>
        private class IsolatedStorageFile : IIsolatedStorageFile
        {
            private static string Root => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "isolated");

            private static string Full(string path) => Path.Combine(Root, path);

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
                => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
                => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
