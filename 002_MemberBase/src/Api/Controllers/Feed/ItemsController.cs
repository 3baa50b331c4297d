/*
 * Fetches feed items with a GET through the inherited ServiceClient. A null request becomes an
 * empty model, and the typed response is returned as it arrives.
 */
using Member.Base.Api.Models.FeedItems.Index;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Feed
{
    public class ItemsController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            request = request ?? new Request();

            var path = "/api/unified/feed/items";
            path += ".json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
