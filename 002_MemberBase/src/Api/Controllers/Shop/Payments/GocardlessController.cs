/*
 * Sends one POST to the direct debit subscribe path and returns the reply unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Gocardless.Subscribe;

namespace Member.Base.Api.Controllers.Shop.Payments
{
    public class GocardlessController : App.Platform.Api.Controller
    {
        /// <summary>
        /// Pays an order by direct debit through an existing mandate.
        /// </summary>
        public async Task<Response> SubscribeAsync(Request request)
        {
            // A null request becomes an empty one, so the POST always carries a body object.
            request = request ?? new Request();

            var path = "/api/unified/shop/payments/gocardless/subscribe.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Post, request);

            return response;
        }
    }
}
