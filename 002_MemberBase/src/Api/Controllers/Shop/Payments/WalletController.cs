/*
 * Sends one POST to the wallet checkout path and returns the reply unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Serialize.Shop.Payments.Wallet.Checkout;

namespace Member.Base.Api.Controllers.Shop.Payments
{
    public class WalletController : App.Platform.Api.Controller
    {
        /// <summary>
        /// Pays an order from the member's wallet balance.
        /// </summary>
        public async Task<Response> CheckoutAsync(Request request)
        {
            // A null request becomes an empty one before the POST is sent.
            request = request ?? new Request();

            var path = "/api/unified/shop/payments/wallet/checkout.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Post, request);

            return response;
        }
    }
}
