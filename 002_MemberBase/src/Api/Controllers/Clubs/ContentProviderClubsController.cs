/*
 * Sends a GET to the content provider clubs lookup path through the inherited ServiceClient. An
 * empty request stands in for null, and the typed response is returned as received.
 */
using Member.Base.Api.Models.ContentProviderClubs.Lookup;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Clubs
{
    public class ContentProviderClubsController : App.Platform.Api.Controller
    {
        public async Task<Response> LookupAsync(Request request = null)
        {
            request = request ?? new Request();

            var path = "/api/unified/clubs/content_provider_clubs/lookup";
            path += ".json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
