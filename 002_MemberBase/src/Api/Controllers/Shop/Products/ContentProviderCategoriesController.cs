/*
 * Lists the shop's product categories with a single GET to a fixed path and returns the reply
 * unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.ContentProviderCategories.Index;

namespace Member.Base.Api.Controllers.Shop.Products
{
    public class ContentProviderCategoriesController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The shop's product categories; the request filters them by product type.
        /// </summary>
        public async Task<Response> IndexAsync(Request request = null)
        {
            // The request is optional; with none given, an empty request is sent and no product
            // type filter is set.
            request = request ?? new Request();

            var path = "/api/unified/shop/products/content_provider_categories.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
