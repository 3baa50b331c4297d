// Stands in for ModernHttpClient's NativeMessageHandler: the platform's own HttpClientHandler sends the requests.
// Like `adb reverse` on a device, DEVICE_PORT_FORWARD ("5080:43211") sends what the app addresses to
// a loopback port on to another one, so a test's server on a free port answers the app's settings.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
        private static int inFlight;
        private static long lastActivity = Environment.TickCount64;

        /// <summary>
        /// Whether the app has a request under way, and how long ago its network last started or
        /// finished one (the device host waits on it).
        /// </summary>
        public static bool IsBusy => Volatile.Read(ref inFlight) > 0;

        public static TimeSpan SinceLastActivity => TimeSpan.FromMilliseconds(Environment.TickCount64 - Interlocked.Read(ref lastActivity));

        /// <summary>
        /// Asks every cache on the way for a fresh answer (Cache-Control: no-cache).
        /// </summary>
        public bool DisableCaching { get; set; }

        /// <summary>
        /// Time one request may take before it is cancelled.
        /// </summary>
        public TimeSpan Timeout { get; set; } = System.Threading.Timeout.InfiniteTimeSpan;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var forward = Environment.GetEnvironmentVariable("DEVICE_PORT_FORWARD")?.Split(':');
            if (forward?.Length == 2 && request.RequestUri.IsLoopback && request.RequestUri.Port.ToString() == forward[0])
            {
                request.RequestUri = new UriBuilder(request.RequestUri) { Port = int.Parse(forward[1]) }.Uri;
            }
            if (DisableCaching)
            {
                request.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };
            }
            Interlocked.Increment(ref inFlight);
            Interlocked.Exchange(ref lastActivity, Environment.TickCount64);
            try
            {
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    cts.CancelAfter(Timeout);
                    return await base.SendAsync(request, cts.Token).ConfigureAwait(false);
                }
            }
            finally
            {
                Interlocked.Exchange(ref lastActivity, Environment.TickCount64);
                Interlocked.Decrement(ref inFlight);
            }
        }
    }
}
