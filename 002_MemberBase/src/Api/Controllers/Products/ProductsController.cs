/*
 * Lists the top-up products with a single GET to a fixed path and passes the reply back unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Serialize.Products.Index;

namespace Member.Base.Api.Controllers.Products
{
    public class ProductsController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The wallet top-up products on sale.
        /// </summary>
        public async Task<Response> IndexAsync(Request request)
        {
            // A null request is replaced by an empty one, so callers may pass null when they have
            // no filters.
            request = request ?? new Request();

            var path = "/api/unified/products/products.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
