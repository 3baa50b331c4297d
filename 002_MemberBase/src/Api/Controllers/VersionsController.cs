using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Versions.Check;

namespace Member.Base.Api.Controllers
{
    public class VersionsController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The newest released version of the app on the given platform, and where to get it.
        /// </summary>
        public async Task<Response> CheckAsync(Request request)
        {
            request = request ?? new Request();

            var path = "/api/unified/versions/check.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
