/*
 * Fetches the shop's content-provider product types with one GET through the inherited service
 * client, returning the typed response unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.ContentProviderProductTypes.Index;

namespace Member.Base.Api.Controllers.Shop.Products
{
    public class ContentProviderProductTypesController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The kinds of product the club's shop offers.
        /// </summary>
        public async Task<Response> IndexAsync(Request request = null)
        {
            // A null request becomes an empty one, so callers may omit the argument entirely.
            request = request ?? new Request();

            var path = "/api/unified/shop/products/content_provider_product_types.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
