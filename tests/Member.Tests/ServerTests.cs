/*
 * Drives the app's API controllers and its JSON service client over real HTTP against an
 * in-process club server. Each test instance starts that server on a free loopback port and stops
 * it in Dispose. The constructor initialises Xamarin.Forms once per process, then builds a
 * container and installs it as the static Resolver. That container holds configuration pointing at
 * the server's URL, this class as the IDevice, storage, logging and ModernJsonClient, and the
 * controllers resolve their client from it. Most tests call SignIn first, which puts the returned
 * token on that shared client. Assertions compare controller results with the server's in-memory
 * State rows, read through Mine, Rows and Row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using App.Platform.Api.Network;
using App.Platform.Ioc;
using App.Platform.Ioc.SimpleDI;
using App.Platform.Providers;
using App.Platform.Services;
using App.Platform.Services.DatabaseService;
using App.Platform.Services.LoggingService;
using App.Platform.Utils;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Diaries.Show;
using Brasalia.Core.Api.Models.Serialize.Diary;
using Member.Base.Api.Controllers;
using Member.Base.Api.Controllers.Benchmarks;
using Member.Base.Api.Controllers.Clubs;
using Member.Base.Api.Controllers.Feed;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Controllers.Norms;
using Member.Base.Api.Controllers.Orders;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api.Controllers.Shop;
using Member.Base.Api.Controllers.Shop.Payments;
using Member.Base.Api.Controllers.Users;
using Newtonsoft.Json.Linq;
using Server;
using Stripe;
using Xamarin.Forms;
using Xunit;
using AppDomain = App.Platform.Forms.AppDomain;
using Benchmark = Member.Base.Api.Models.Benchmarks.Update.Request.BenchmarkHash;
using M = Member.Base.Api.Models;
using OccurrenceAction = Member.Base.Api.Models.Serialize.Occurrence.Action;
using Purchase = Member.Base.Api.Models.Serialize.Purchase.Form;
using StripeService = App.Platform.Services.PaymentsService.Stripe;

namespace Member.Tests
{
    /// <summary>
    /// The project's own controllers and ModernJsonClient against the club server stand-in,
    /// started in-process on a free port with a fresh state.
    /// </summary>
    [Collection("App")]
    public class ServerTests : IDisposable, IDevice
    {
        /// <summary>
        /// The field initialiser runs before the constructor body, so the server's Url already
        /// exists when the configuration is registered; xUnit creates a new instance per test, so
        /// every test gets its own server and state.
        /// </summary>
        private readonly ClubServer _server = ClubServer.Start(FreePort());

        public ServerTests()
        {
            // Forms initialisation is process-wide, so only the first test that finds it
            // uninitialised performs it.
            if (!Forms.IsInitialized)
            {
                Forms.Init(new Android.App.Activity(), null);
            }

            // A fresh container replaces the static resolver for every test, which is why the
            // tests must run one at a time.
            var container = new SimpleContainer();
            container.RegisterSingle(new AppDomain());
            container.RegisterSingle<IConfiguration>(new TestConfiguration { BaseUrl = _server.Url, App = "garlezo" });
            // The test class answers as the device through the fixed properties below.
            container.RegisterSingle<IDevice>(this);
            container.RegisterSingle<ISqliteStorage, SqliteStorage>();
            container.RegisterSingle<IRepository, Repository>();
            container.RegisterCollection<ILoggingService, DebugLoggingService>();
            container.RegisterSingle<ILoggingServiceProvider, LoggingServiceProvider>();
            container.RegisterSingle<IServiceClient, ModernJsonClient>();
            // This must follow all registrations; controllers created inside the tests resolve the
            // service client from this resolver.
            Resolver.SetResolver(container.GetResolver());
        }

        /// <summary>
        /// Fixed device answers: English, no safe-area insets, a constant id, unscaled fonts, and a
        /// simulator.
        /// </summary>
        public string Language => "en";
        public Thickness SafeArea => new Thickness(0);
        public string Id => "server-tests";
        public float FontSizeFactor => 1;

        public bool IsSimulator() => true;

        /// <summary>
        /// Stopping the server frees its port and discards the state this test changed.
        /// </summary>
        public void Dispose() => _server.Stop();

        [Fact]
        public async Task SignInChecksThePasswordAndLaterCallsCarryTheToken()
        {
            // A wrong password gives Failed with no identity, and the profile call made without
            // any token also fails, so the profile endpoint needs a signed-in client.
            var wrong = await new SessionsController().AuthAsync(new M.Sessions.Auth.Request { Email = "anna@garlezo.test", Password = "anna-pass-2" });
            Assert.Equal(StatusCode.Failed, wrong.StatusCode);
            Assert.Null(wrong.Identity);
            Assert.Equal(StatusCode.Failed, (await new ProfileController().ShowAsync()).StatusCode);

            // After SignIn stores the token, the same profile call succeeds and returns the
            // signed-in member.
            var right = await SignIn();
            Assert.Equal("Anna Berg", right.User.Name);
            Assert.Equal("Anna Berg", (await new ProfileController().ShowAsync()).User.Name);
        }

        [Fact]
        public async Task BookingTakesASpotLeavingFreesItAndAFullClassOffersTheWaitList()
        {
            await SignIn();
            var occurrences = new OccurrencesController();
            var filters = new M.Occurrences.Index.Request.UnifiedFiltersHash { Since = DateTime.Now, Till = DateTime.Now.AddDays(14) };
            var classes = (await occurrences.IndexAsync(new M.Occurrences.Index.Request { UnifiedFilters = filters })).Occurrences;
            // A class whose actions include Join still has a free spot.
            var open = classes.First(o => o.Actions.Contains(OccurrenceAction.Join));

            var joined = await occurrences.PerformActionAsync(open, OccurrenceAction.Join, null);
            Assert.True(joined.Success);
            Assert.True(joined.Result.IsJoined);
            // Joining adds exactly one attendee, e.g. 4 attended becomes 5.
            Assert.Equal(open.AttendedClientsCount + 1, joined.Result.AttendedClientsCount);
            // Filtering by client id 1 narrows the index to that member's own classes, which must
            // now include the joined one.
            filters.ClientId = 1;
            Assert.Contains((await occurrences.IndexAsync(new M.Occurrences.Index.Request { UnifiedFilters = filters })).Occurrences, o => o.Id == open.Id);

            // Leave is performed on the occurrence returned by Join, not on the stale original.
            var left = await occurrences.PerformActionAsync(joined.Result, OccurrenceAction.Leave, null);
            Assert.True(left.Success);
            Assert.False(left.Result.IsJoined);
            Assert.Equal(open.AttendedClientsCount, left.Result.AttendedClientsCount);

            // A class offering Wait is full, so Join is refused with the attendee-count flag set
            // and the result is then used to join the waiting list.
            var full = await occurrences.PerformActionAsync(classes.First(o => o.Actions.Contains(OccurrenceAction.Wait)), OccurrenceAction.Join, null);
            Assert.False(full.Success);
            Assert.True(full.Result.AttendeesCountViolated);
            var waiting = await occurrences.PerformActionAsync(full.Result, OccurrenceAction.Wait, null);
            Assert.True(waiting.Result.IsWaiting);
            Assert.Equal(1, waiting.Result.PositionOnWaitingList);
        }

        [Fact]
        public async Task ControllersThatNoPageCallsAnswerWhatTheServerHolds()
        {
            await SignIn();
            var state = _server.State;
            // Ids sorts the expected ids and the controller's ids are sorted too, so the server's
            // return order does not matter; door logs are limited to member 1's rows.
            Assert.Equal(Ids(state.Mine("door_access_logs", 1)), (await new DoorAccessLogsController().IndexAsync()).Data.Select(l => l.Id).OrderBy(i => i));
            Assert.Equal(Ids(state.Rows("feed_items")), (await new ItemsController().IndexAsync()).Data.Select(i => i.Id).OrderBy(i => i));
            // Here the controller's ids are not sorted, so the norm sets must already arrive in
            // ascending id order.
            Assert.Equal(Ids(state.Rows("norm_sets")), (await new SetsController().IndexAsync()).NormSets.Select(n => n.Id));
            Assert.Equal(2, (await new SetsController().ShowAsync(2)).NormSet.Id);
            // An unknown id reports Failed instead of throwing.
            Assert.Equal(StatusCode.Failed, (await new SetsController().ShowAsync(99)).StatusCode);

            var diaries = new DiariesController();
            Assert.True((await diaries.CreateIndexAsync(new Request { Diary = new Diary { Category = DiaryCategory.FoodDiary, Description = "Oats" } })).IsSuccessStatusCode);
            // The unique description is the only handle on the new entry, since the create
            // response is not read.
            var entry = (await diaries.IndexAsync(null)).Diaries.Single(d => d.Description == "Oats");
            Assert.Equal("Food Diary", entry.Category);
            Assert.True((await diaries.DeleteIndexAsync(entry.Id)).IsSuccessStatusCode);
            // Deletion is soft: the server row stays with deleted set, and the index then leaves
            // it out.
            Assert.True((bool)state.Row("diaries", entry.Id)["deleted"]);
            Assert.DoesNotContain((await diaries.IndexAsync(null)).Diaries, d => d.Id == entry.Id);

            var benchmarks = new BenchmarksController();
            var benchmark = new Benchmark { SetId = 1, Date = DateTime.Today, Notes = "Retest", Scored = true, Score = 70 };
            Assert.True((await benchmarks.CreateAsync(new M.Benchmarks.Create.Request { Benchmark = benchmark })).IsSuccessStatusCode);
            // The new benchmark's id is taken from the last of member 1's benchmark rows on the
            // server.
            var id = (long)state.Mine("benchmarks", 1).Last()["id"];
            benchmark.Notes = "Retest 2";
            // The same hash is sent again with only the notes changed.
            Assert.True((await benchmarks.UpdateAsync(id, new M.Benchmarks.Update.Request { Benchmark = benchmark })).IsSuccessStatusCode);
            var listed = (await benchmarks.IndexAsync()).Benchmarks;
            Assert.Equal(Ids(state.Mine("benchmarks", 1)), listed.Select(b => b.Id).OrderBy(i => i));
            Assert.Equal("Retest 2", listed.Single(b => b.Id == id).Notes);
            // A create carrying nothing but set id 3 must not succeed.
            Assert.False((await benchmarks.CreateAsync(new M.Benchmarks.Create.Request { Benchmark = new Benchmark { SetId = 3 } })).IsSuccessStatusCode);

            Assert.Equal(1, (await new OrdersController().UpdateAsync(1)).Order.Id);
            Assert.Equal(StatusCode.Failed, (await new OrdersController().UpdateAsync(99)).StatusCode);
        }

        [Fact]
        public async Task StripeDeclinesUntilATestSetsItToPay()
        {
            await SignIn();
            // The Stripe service gets its own configuration holding only a publishable key.
            var stripe = new StripeService(new TestConfiguration { Stripe = new StripeSettings { Key = "pk_test_garlezo" } });
            // Replacing the global Stripe client sends its API calls to the server's /stripe path,
            // reusing whatever key StripeConfiguration.ApiKey holds at this point.
            StripeConfiguration.StripeClient = new StripeClient(StripeConfiguration.ApiKey, null, null, _server.Url + "/stripe");
            // While StripePays is false the server answers card_declined, which the Stripe library
            // raises as StripeException.
            Assert.Equal("card_declined", (await Assert.ThrowsAsync<StripeException>(() => stripe.CreatePaymentMethodToken("4242424242424242", 12, 2030, 123))).StripeError.Code);

            _server.State.StripePays = true;
            var token = await stripe.CreatePaymentMethodToken("4242424242424242", 12, 2030, 123);
            var purchase = new M.Shop.Purchase.Request { Purchases = new List<Purchase> { new Purchase { ProductType = Purchase.ProductTypeEnum.ServicePackage, ProductId = 3, Quantity = 1 } } };
            // Buying one service package creates an order, and its id links the checkout to it.
            var order = (await new ShopController().PurchaseAsync(purchase)).PaymentIntent.OrderId;
            var checkout = new M.Stripe.Checkout.Request { Stripe = new M.Stripe.Checkout.Request.StripeHash { OrderId = order, PaymentMethodToken = token } };
            Assert.True((await new StripeController().CheckoutAsync(checkout)).IsSuccessStatusCode);
            // A successful checkout must leave the server's order row marked paid.
            Assert.Equal("paid", (string)_server.State.Row("orders", order)["status"]);
        }

        /// <summary>
        /// Signs in with member 1's correct password and sets the token header on the singleton
        /// client, so every controller created afterwards sends it; a failed sign-in leaves
        /// Identity null and this throws.
        /// </summary>
        private static async Task<M.Sessions.Auth.Response> SignIn()
        {
            var response = await new SessionsController().AuthAsync(new M.Sessions.Auth.Request { Email = "anna@garlezo.test", Password = "anna-pass-1" });
            Resolver.Resolve<IServiceClient>().SetAuthToken("X-Brasalia-Token", response.Identity.BrasaliaToken);
            return response;
        }

        /// <summary>
        /// Reads each row's id as a long and sorts ascending, matching the sorted ids taken from
        /// controller results.
        /// </summary>
        private static IEnumerable<long> Ids(IEnumerable<JObject> rows) => rows.Select(r => (long)r["id"]).OrderBy(i => i);

        /// <summary>
        /// Binding to port 0 lets the OS pick an unused loopback port; the probe is stopped so the
        /// server can bind that port next.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
