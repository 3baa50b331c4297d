/*
 * Lists countries for lookups with a GET through the inherited ServiceClient. An empty request
 * stands in for null, and the typed response is returned as received.
 */
using Member.Base.Api.Models.Countries.Index;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Lookups
{
    public class CountriesController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            request = request ?? new Request();

            var path = "/api/unified/lookups/countries";
            path += ".json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
