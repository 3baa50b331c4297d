/*
 * Lists club locations with a GET through ServiceClient, using an empty request when none is
 * given. The .json suffix is written into the path literal.
 */
using Member.Base.Api.Models.Locations.Index;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Clubs
{
    public class LocationsController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            request = request ?? new Request();

            var path = "/api/unified/clubs/locations.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
