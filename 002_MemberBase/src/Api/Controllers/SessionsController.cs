/*
 * Sends the sign-in, sign-up, password and account-switch calls as POSTs under a shared sessions
 * path, and ends a session with a DELETE. Each POST method swaps a null request for an empty one,
 * builds its path from the base plus an action name and ".json", and returns the reply without
 * checking it. The methods keep no state between calls.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Brasalia.Core.Api;

namespace Member.Base.Api.Controllers
{
    /// <summary>
    /// Signing in and out: by password or saved token, switching to a linked account, and asking
    /// for a password reset.
    /// </summary>
    public class SessionsController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The base path has no extension; each action appends its own "/name.json", and
        /// DestroyAsync appends only ".json".
        /// </summary>
        private const string Path = "/api/unified/sessions";

        public async Task<Models.Sessions.Auth.Response> AuthAsync(Models.Sessions.Auth.Request request)
        {
            // An empty request stands in for null, so a call made without credentials still sends
            // a body.
            request = request ?? new Models.Sessions.Auth.Request();

            // Gives "/api/unified/sessions/auth.json"; the other POSTs follow the same pattern
            // with their own action name.
            var response = await ServiceClient.SendAsync<Models.Sessions.Auth.Request, Models.Sessions.Auth.Response>(Path + "/auth.json", HttpMethod.Post, request);

            return response;
        }

        public async Task<Models.Sessions.ChangePassword.Response> ChangePasswordAsync(Models.Sessions.ChangePassword.Request request)
        {
            request = request ?? new Models.Sessions.ChangePassword.Request();

            var response = await ServiceClient.SendAsync<Models.Sessions.ChangePassword.Request, Models.Sessions.ChangePassword.Response>(Path + "/change_password.json", HttpMethod.Post, request);

            return response;
        }

        public async Task<Models.Sessions.SignUp.Response> SignUpAsync(Models.Sessions.SignUp.Request request)
        {
            request = request ?? new Models.Sessions.SignUp.Request();

            var response = await ServiceClient.SendAsync<Models.Sessions.SignUp.Request, Models.Sessions.SignUp.Response>(Path + "/sign_up.json", HttpMethod.Post, request);

            return response;
        }

        public async Task<Models.Sessions.ForgotPassword.Response> ForgotPasswordAsync(Models.Sessions.ForgotPassword.Request request)
        {
            request = request ?? new Models.Sessions.ForgotPassword.Request();

            var response = await ServiceClient.SendAsync<Models.Sessions.ForgotPassword.Request, Models.Sessions.ForgotPassword.Response>(Path + "/forgot_password.json", HttpMethod.Post, request);

            return response;
        }

        public async Task<Models.Sessions.SwitchAccount.Response> SwitchAccountAsync(Models.Sessions.SwitchAccount.Request request)
        {
            request = request ?? new Models.Sessions.SwitchAccount.Request();

            // Posts to "/api/unified/sessions/switch_account.json"; what the reply holds depends
            // on the SwitchAccount response model.
            var response = await ServiceClient.SendAsync<Models.Sessions.SwitchAccount.Request, Models.Sessions.SwitchAccount.Response>(Path + "/switch_account.json", HttpMethod.Post, request);

            return response;
        }

        /// <summary>
        /// Ends the session on the server; there is no body either way.
        /// </summary>
        public async Task<ResponseMessage> DestroyAsync()
        {
            // No request object is built; this SendAsync overload takes only the response type,
            // the path "/api/unified/sessions.json" and the DELETE method.
            var response = await ServiceClient.SendAsync<ResponseMessage>(Path + ".json", HttpMethod.Delete);

            return response;
        }
    }
}
