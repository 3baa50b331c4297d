/*
 * Reads tags from two GET endpoints built on one base path, the plain list and the mobile list,
 * each replacing a null request with an empty one.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Member.Base.Api.Models.Tags.Index;

namespace Member.Base.Api.Controllers.Tags
{
    /// <summary>
    /// Tags that group content; the mobile list holds only the tags meant for the member app.
    /// </summary>
    public class TagsController : App.Platform.Api.Controller
    {
        private const string Path = "/api/unified/tags/tags";

        public async Task<Response> IndexAsync(Request request, CancellationTokenSource cts = null)
        {
            request = request ?? new Request();

            // Only the full list passes a cancellation source through, so a caller can abandon
            // that request; the mobile list takes none.
            var response = await ServiceClient.SendAsync<Request, Response>(Path + ".json", HttpMethod.Get, request, cts);

            return response;
        }

        public async Task<Response> IndexMobileAsync(Request request)
        {
            request = request ?? new Request();

            var response = await ServiceClient.SendAsync<Request, Response>(Path + "/mobile.json", HttpMethod.Get, request);

            return response;
        }
    }
}
