/*
 * Reads and changes the signed-in member's profile over one base path. ShowAsync reads it with GET
 * and UpdateAsync writes it with PUT to the same ".json" address. PermissionsAsync sends a PUT to
 * the "/permissions.json" sub-path. Every method replaces a null request with an empty one before
 * sending.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Users
{
    /// <summary>
    /// The signed-in member's own profile and the permissions between linked clients.
    /// </summary>
    public class ProfileController : App.Platform.Api.Controller
    {
        private const string Path = "/api/unified/users/profile";

        /// <summary>
        /// The request is optional, so a bare ShowAsync() call works.
        /// </summary>
        public async Task<Models.Profile.Show.Response> ShowAsync(Models.Profile.Show.Request request = null)
        {
            request = request ?? new Models.Profile.Show.Request();

            var response = await ServiceClient.SendAsync<Models.Profile.Show.Request, Models.Profile.Show.Response>(Path + ".json", HttpMethod.Get, request);

            return response;
        }

        public async Task<Models.Profile.Update.Response> UpdateAsync(Models.Profile.Update.Request request, CancellationTokenSource cts = null)
        {
            request = request ?? new Models.Profile.Update.Request();

            // Only the update takes a cancellation source, which is passed on to the service
            // client so a caller can abandon a slow save.
            var response = await ServiceClient.SendAsync<Models.Profile.Update.Request, Models.Profile.Update.Response>(Path + ".json", HttpMethod.Put, request, cts);

            return response;
        }

        public async Task<Models.Profile.Permissions.Response> PermissionsAsync(Models.Profile.Permissions.Request request)
        {
            request = request ?? new Models.Profile.Permissions.Request();

            var response = await ServiceClient.SendAsync<Models.Profile.Permissions.Request, Models.Profile.Permissions.Response>(Path + "/permissions.json", HttpMethod.Put, request);

            return response;
        }
    }
}
