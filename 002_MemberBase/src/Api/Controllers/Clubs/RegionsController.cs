/*
 * Lists club regions by sending a GET through the inherited ServiceClient. An empty request
 * replaces null, and the typed response is passed back without change.
 */
using Member.Base.Api.Models.Regions.Index;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Clubs
{
    public class RegionsController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            request = request ?? new Request();

            var path = "/api/unified/clubs/regions";
            path += ".json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
