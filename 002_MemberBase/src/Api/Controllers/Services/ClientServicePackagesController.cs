/*
 * Reads a client's bought packages, either as a list or one by id, through GET calls that share a
 * base path. Each method swaps a null request for an empty one and returns the reply unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Services
{
    /// <summary>
    /// The packages a client has bought.
    /// </summary>
    public class ClientServicePackagesController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The base path has no extension; the list appends ".json" and the single read inserts the
        /// id first.
        /// </summary>
        private const string Path = "/api/unified/services/client_service_packages";

        public async Task<Models.ClientServicePackages.Index.Response> IndexAsync(Models.ClientServicePackages.Index.Request request)
        {
            request = request ?? new Models.ClientServicePackages.Index.Request();

            var response = await ServiceClient.SendAsync<Models.ClientServicePackages.Index.Request, Models.ClientServicePackages.Index.Response>(Path + ".json", HttpMethod.Get, request);

            return response;
        }

        public async Task<Models.ClientServicePackages.Show.Response> ShowAsync(long id, Models.ClientServicePackages.Show.Request request)
        {
            request = request ?? new Models.ClientServicePackages.Show.Request();

            // For id 42 the path is "/api/unified/services/client_service_packages/42.json".
            var path = string.Format("{0}/{1}.json", Path, id);
            var response = await ServiceClient.SendAsync<Models.ClientServicePackages.Show.Request, Models.ClientServicePackages.Show.Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
