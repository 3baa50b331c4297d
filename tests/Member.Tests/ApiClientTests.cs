/*
 * The tests start an HttpListener on a free loopback port, point a fresh DI container's
 * ModernJsonClient at it, and then call controllers or the resolved IServiceClient. The Serve loop
 * runs in the background, records each request in _seen and answers with whatever the current
 * _answer lambda returns. Each test sets _answer before it sends a request, then checks both the
 * recorded request line and the parsed response. UseClient can be called again to swap the global
 * Resolver to a different base URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using App.Platform.Api;
using App.Platform.Api.Network;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleDI;
using App.Platform.Providers;
using App.Platform.Services;
using App.Platform.Services.DatabaseService;
using App.Platform.Services.LoggingService;
using App.Platform.Utils;
using Brasalia.Core.Api;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Controllers.Users;
using Xamarin.Forms;
using Xunit;
using AppDomain = App.Platform.Forms.AppDomain;
using Client = Member.Base.Api.Models.Serialize.Client.Index;
using Form = Member.Base.Api.Models.Serialize.Occurrence.Form;
using OccurrenceAction = Member.Base.Api.Models.Serialize.Occurrence.Action;
using Region = Member.Base.Api.Models.Serialize.Region.Index;

namespace Member.Tests
{
    /// <summary>
    /// The API layer against a local HTTP listener: the project's controllers and ModernJsonClient,
    /// resolved the way the app resolves them.
    /// </summary>
    [Collection("App")]
    public class ApiClientTests : IDisposable
    {
        /// <summary>
        /// Started in the constructor and closed in Dispose; closing it is what stops the Serve
        /// loop.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Each entry has the form "METHOD rawUrl body", in arrival order, so a test's second
        /// request is _seen[1].
        /// </summary>
        private readonly List<string> _seen = new List<string>();
        /// <summary>
        /// The lambda gets the request, so a test can read headers as well as pick the status and
        /// JSON body.
        /// </summary>
        private Func<HttpListenerRequest, (int Status, string Body)> _answer;

        public ApiClientTests()
        {
            // The guard means Forms.Init runs only for the first test instance in the process.
            if (!Forms.IsInitialized)
            {
                Forms.Init(new Android.App.Activity(), null);
            }

            // FreePort only reports a port that was free a moment ago; the listener then binds to
            // it.
            var port = FreePort();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            // The task is deliberately not awaited, so the constructor can return while the loop
            // keeps accepting requests.
            _ = Serve();

            UseClient($"http://127.0.0.1:{port}");
        }

        public void Dispose()
        {
            _listener.Close();
        }

        [Fact]
        public async Task BareJsonArrayBecomesTheItemsOfACollectionResponse()
        {
            // The server returns a top-level JSON array, not an object, and RegionList must still
            // expose its elements as Items.
            _answer = r => (200, "[{\"id\":1,\"name\":\"North\"},{\"id\":2,\"name\":\"South\"}]");
            var regions = await Resolver.Resolve<IServiceClient>().SendAsync<RequestMessage, RegionList>("/regions.json", HttpMethod.Get, new RequestMessage());

            Assert.Equal(StatusCode.Completed, regions.StatusCode);
            Assert.Equal(new[] { "North", "South" }, regions.Items.ConvertAll(x => x.Name));

            // For a 500 the response is Failed, and Items is still a non-null empty list, because
            // Assert.Empty would fail on null.
            _answer = r => (500, "{\"error\":\"down\"}");
            regions = await Resolver.Resolve<IServiceClient>().SendAsync<RequestMessage, RegionList>("/regions.json", HttpMethod.Get, new RequestMessage());

            Assert.Equal(StatusCode.Failed, regions.StatusCode);
            Assert.Empty(regions.Items);
        }

        [Fact]
        public async Task RefusedBookingIsAFailureThatCarriesTheRuleItBroke()
        {
            // A 422 whose occurrence has attendees_count_violated set must come back as an
            // unsuccessful result that still holds the parsed occurrence.
            _answer = r => (422, "{\"occurrence\":{\"id\":7,\"attendees_count_violated\":true}}");
            var occurrence = new Form { Id = 7, RoomMapSpotId = 3 };

            var result = await new OccurrencesController().PerformActionAsync(occurrence, OccurrenceAction.Join, new Client { Id = 5 });

            // The occurrence Id (7) and the action name "join" form the path; the client id and
            // RoomMapSpotId (3) go into the body.
            Assert.Equal("POST /api/unified/schedule/occurrences/7/join.json {\"client_id\":5,\"room_map_spot_id\":3}", _seen[0]);
            Assert.False(result.Success);
            Assert.True(result.Result.AttendeesCountViolated);
            Assert.False(result.IsNotEnoughCreditsError);

            _answer = r => (200, "{\"occurrence\":{\"id\":7,\"is_waiting\":true,\"warnings\":[\"schedule_violated\"]}}");
            // The parsed occurrence from the refused booking is reused, and its Id 7 carries over
            // into the wait URL.
            result = await new OccurrencesController().PerformActionAsync(result.Result, OccurrenceAction.Wait, new Client { Id = 5 });

            Assert.Equal("POST /api/unified/schedule/occurrences/7/wait.json {\"client_id\":5}", _seen[1]);
            Assert.True(result.Success);
            Assert.True(result.Result.IsWaiting);
            Assert.True(result.Result.ScheduleViolatedWarning);
            Assert.False(result.Result.AlreadyBookedViolatedWarning);
        }

        [Fact]
        public async Task RequestsCarryTheTokenAndEnumsByTheirWireNames()
        {
            string token = null;
            _answer = r =>
            {
                // The header is read inside the answer lambda because that is the only place the
                // test sees the incoming request.
                token = r.Headers["X-Brasalia-Token"];
                return (200, "{\"star\":{\"starrable_id\":5,\"starrable_type\":\"Workout\",\"starred\":true}}");
            };
            // The token is set on the resolved client before StarsController sends its request.
            Resolver.Resolve<IServiceClient>().SetAuthToken("X-Brasalia-Token", "secret");

            var response = await new StarsController().StarWorkout(5, true);

            Assert.Equal("secret", token);
            // Workout is expected in the body as the string "Workout", not as a number.
            Assert.Equal("POST /api/unified/tags/stars/touch.json {\"star\":{\"starrable_id\":5,\"starrable_type\":\"Workout\",\"starred\":true}}", _seen[0]);
            Assert.True(response.IsSuccessStatusCode);
        }

        [Fact]
        public async Task GetRequestsSendTheirBodyAsTheJsonQueryParameter()
        {
            _answer = r => (200, "{\"user\":{\"id\":3,\"name\":\"Ann\",\"wallet_enabled\":true}}");

            var response = await new ProfileController().ShowAsync();

            // %7B%7D is "{}" URL-encoded, sent in the json parameter; the trailing space is there
            // because a GET carries an empty body.
            Assert.Equal("GET /api/unified/users/profile.json?json=%7B%7D ", _seen[0]);
            Assert.Equal(StatusCode.Completed, response.StatusCode);
            Assert.Equal("Ann", response.User.Name);
            Assert.True(response.User.WalletEnabled);
        }

        [Fact]
        public async Task AnUnreachableServerGivesServerErrorInsteadOfAnException()
        {
            // The probe port is already released, so nothing listens there and the connection is
            // refused.
            UseClient($"http://127.0.0.1:{FreePort()}");

            var response = await new WalletsController().IndexAsync();

            // A connection failure must map to ServerError, not Failed, and must not throw.
            Assert.Equal(StatusCode.ServerError, response.StatusCode);
            Assert.False(response.IsSuccessStatusCode);
        }

        /// <summary>
        /// A concrete subclass is needed as SendAsync's response type argument.
        /// </summary>
        public class RegionList : CollectionResposeMessage<Region>
        {
        }

        private void UseClient(string baseUrl)
        {
            // Each call builds a new container and installs it globally, so the last UseClient
            // decides which server every later Resolve points at.
            var container = new SimpleContainer();
            container.RegisterSingle(new AppDomain());
            container.RegisterSingle<IConfiguration>(new TestConfiguration { BaseUrl = baseUrl, App = "member" });
            container.RegisterSingle<IDevice, TestDevice>();
            container.RegisterSingle<ISqliteStorage, SqliteStorage>();
            container.RegisterSingle<IRepository, Repository>();
            container.RegisterCollection<ILoggingService, DebugLoggingService>();
            container.RegisterSingle<ILoggingServiceProvider, LoggingServiceProvider>();
            container.RegisterSingle<IServiceClient, ModernJsonClient>();
            Resolver.SetResolver(container.GetResolver());
        }

        private async Task Serve()
        {
            // Requests are handled one at a time; the next GetContextAsync starts only after the
            // previous response is closed.
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Once Dispose closes the listener, the pending GetContextAsync throws, and
                    // returning here ends the loop.
                    return;
                }

                // The whole body is read before answering; a request with no body records an empty
                // string.
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                _seen.Add($"{context.Request.HttpMethod} {context.Request.RawUrl} {body}");
                var (status, answer) = _answer(context.Request);
                var bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Closing the response sends it; without this the client would wait for the reply.
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose a free port; the probe is stopped at once so the port can
            // be bound again.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Fixed device values that the resolved services need in order to be constructed.
        /// </summary>
        private class TestDevice : IDevice
        {
            public bool IsSimulator() => true;
            public string Language => "en";
            public Thickness SafeArea => new Thickness(0);
            public string Id => "test-device";
            public float FontSizeFactor => 1;
        }
    }
}
