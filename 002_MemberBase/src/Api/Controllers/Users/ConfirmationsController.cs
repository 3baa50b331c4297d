using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Confirmations.Index;

namespace Member.Base.Api.Controllers.Users
{
    public class ConfirmationsController : App.Platform.Api.Controller
    {
        /// <summary>
        /// What the member still has to agree to or fill in before using the app.
        /// </summary>
        public async Task<Response> IndexAsync(Request request)
        {
            request = request ?? new Request();

            var path = "/api/unified/users/confirmations.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }

        /// <summary>
        /// Confirms one pending item: by its type, and the id where the type needs one.
        /// </summary>
        public async Task<Models.Confirmations.Confirm.Response> ConfirmAsync(Models.Confirmations.Confirm.Request request)
        {
            request = request ?? new Models.Confirmations.Confirm.Request();

            var path = "/api/unified/users/confirmations/confirm.json";
            var response = await ServiceClient.SendAsync<Models.Confirmations.Confirm.Request, Models.Confirmations.Confirm.Response>(path, HttpMethod.Post, request);

            return response;
        }
    }
}
