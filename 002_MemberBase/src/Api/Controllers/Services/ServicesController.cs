/*
 * Lists services with a single GET to a fixed path and returns the reply unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Services.Index;

namespace Member.Base.Api.Controllers.Services
{
    public class ServicesController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request)
        {
            // A null request becomes an empty one before sending.
            request = request ?? new Request();

            var path = "/api/unified/services/services.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
