/*
 * Sends purchase and subscribe requests to the shop endpoints as POSTs through the inherited
 * service client. Each method replaces a null request with an empty one and hands back the typed
 * response as it arrives.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Shop
{
    /// <summary>
    /// Starts a purchase or a subscription; the answer's payment intent says how it can be paid.
    /// </summary>
    public class ShopController : App.Platform.Api.Controller
    {
        public async Task<Models.Shop.Purchase.Response> PurchaseAsync(Models.Shop.Purchase.Request request)
        {
            // A null argument is still posted, as a newly built request holding the type's default
            // values.
            request = request ?? new Models.Shop.Purchase.Request();

            var path = "/api/unified/shop/shop/purchase.json";
            var response = await ServiceClient.SendAsync<Models.Shop.Purchase.Request, Models.Shop.Purchase.Response>(path, HttpMethod.Post, request);

            return response;
        }

        public async Task<Models.Shop.Subscribe.Response> SubscribeAsync(Models.Shop.Subscribe.Request request)
        {
            request = request ?? new Models.Shop.Subscribe.Request();

            var path = "/api/unified/shop/shop/subscribe.json";
            var response = await ServiceClient.SendAsync<Models.Shop.Subscribe.Request, Models.Shop.Subscribe.Response>(path, HttpMethod.Post, request);

            return response;
        }
    }
}
