/*
 * Reads mobile application settings with a GET through the inherited ServiceClient. A null request
 * is swapped for an empty one, and the typed response is returned unchanged.
 */
using Member.Base.Api.Models.MobileApplications.Settings;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Clubs
{
    public class MobileApplicationsController : App.Platform.Api.Controller
    {
        public async Task<Response> SettingsAsync(Request request = null)
        {
            request = request ?? new Request();

            var path = "/api/unified/clubs/mobile_applications/settings";
            path += ".json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
