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
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                cts.CancelAfter(Timeout);
                return await base.SendAsync(request, cts.Token).ConfigureAwait(false);
            }
        }
    }
}
