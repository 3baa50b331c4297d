using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Gates.Unlock;

namespace Member.Base.Api.Controllers
{
    public class GatesController : App.Platform.Api.Controller
    {
        /// <summary>
        /// Unlocks the gate or device whose code the member scanned.
        /// </summary>
        public async Task<Response> UnlockAsync(Request request)
        {
            request = request ?? new Request();

            var path = "/api/unified/gates/unlock.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Post, request);

            return response;
        }
    }
}
