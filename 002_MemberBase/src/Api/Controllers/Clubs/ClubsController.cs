/*
 * Fetches the club's settings with a single GET to a fixed path and returns the reply from
 * ServiceClient unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Clubs.Settings;

namespace Member.Base.Api.Controllers.Clubs
{
    public class ClubsController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The club's settings: locale, wallet, strike rules and the like.
        /// </summary>
        public async Task<Response> SettingsAsync(Request request = null)
        {
            // A caller may pass nothing, so an empty request stands in and SendAsync always gets
            // an object to send.
            request = request ?? new Request();

            var path = "/api/unified/clubs/clubs/settings.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
