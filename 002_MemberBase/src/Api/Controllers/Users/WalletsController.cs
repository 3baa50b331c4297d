using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.Serialize.Users.Wallets;

namespace Member.Base.Api.Controllers.Users
{
    public class WalletsController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The signed-in member's wallets; the request has no body.
        /// </summary>
        public async Task<Response> IndexAsync()
        {
            var path = "/api/unified/users/wallets.json";
            var response = await ServiceClient.SendAsync<Response>(path, HttpMethod.Get);

            return response;
        }
    }
}
