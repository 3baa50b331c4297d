/*
 * Sends one POST to the promo-code apply endpoint through the inherited service client, swapping a
 * null request for an empty one. Its request and response types come from the Serialize model
 * namespace.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Serialize.Users.Promocodes.Apply;

namespace Member.Base.Api.Controllers.Users
{
    public class PromocodesController : App.Platform.Api.Controller
    {
        /// <summary>
        /// Prices a promo code against the purchases without buying anything.
        /// </summary>
        public async Task<Response> ApplyAsync(Request request)
        {
            request = request ?? new Request();

            var path = "/api/unified/users/promocodes/apply.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Post, request);

            return response;
        }
    }
}
