/*
 * Reads the packages on sale, either as a list or one by id, through GET calls that share a base
 * path, and returns each reply unchanged.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Services
{
    /// <summary>
    /// The packages (memberships, credit bundles) the club sells.
    /// </summary>
    public class ServicePackagesController : App.Platform.Api.Controller
    {
        /// <summary>
        /// The list adds ".json" to this path directly, and the single read adds "/{id}.json".
        /// </summary>
        private const string Path = "/api/unified/services/service_packages";

        public async Task<Models.ServicePackages.Index.Response> IndexAsync(Models.ServicePackages.Index.Request request)
        {
            request = request ?? new Models.ServicePackages.Index.Request();

            var response = await ServiceClient.SendAsync<Models.ServicePackages.Index.Request, Models.ServicePackages.Index.Response>(Path + ".json", HttpMethod.Get, request);

            return response;
        }

        /// <summary>
        /// The request is optional here, so a package can be read by id alone.
        /// </summary>
        public async Task<Models.ServicePackages.Show.Response> ShowAsync(long id, Models.ServicePackages.Show.Request request = null)
        {
            request = request ?? new Models.ServicePackages.Show.Request();

            // For id 7 this gives "/api/unified/services/service_packages/7.json".
            var path = string.Format("{0}/{1}.json", Path, id);
            var response = await ServiceClient.SendAsync<Models.ServicePackages.Show.Request, Models.ServicePackages.Show.Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
