using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Clients.Linked;

namespace Member.Base.Api.Controllers.Users
{
    public class ClientsController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The clients linked to the signed-in member (the member too when IncludeSelf is set).
        /// </summary>
        public async Task<Response> LinkedAsync(Request request)
        {
            request = request ?? new Request();

            var path = "/api/unified/users/clients/linked.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
