/*
 * Reads norm sets through the inherited ServiceClient: IndexAsync GETs the collection and
 * ShowAsync GETs one set by id. Both methods replace a null request with an empty model, add the
 * .json suffix after building the path, and return the typed response unchanged.
 */
using Member.Base.Api.Models.NormSets.Index;
using Member.Base.Api.Models.NormSets.Show;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Norms
{
    public class SetsController : App.Platform.Api.Controller
    {
        public async Task<Models.NormSets.Index.Response> IndexAsync(Models.NormSets.Index.Request request = null)
        {
            request = request ?? new Models.NormSets.Index.Request();

            var path = "/api/unified/norms/sets";
            path += ".json";
            var response = await ServiceClient.SendAsync<Models.NormSets.Index.Request, Models.NormSets.Index.Response>(path, HttpMethod.Get, request);

            return response;
        }

        public async Task<Models.NormSets.Show.Response> ShowAsync(long id, Models.NormSets.Show.Request request = null)
        {
            request = request ?? new Models.NormSets.Show.Request();

            // The id becomes the last path segment before the suffix; id 5 gives
            // /api/unified/norms/sets/5.json.
            var path = "/api/unified/norms/sets/" + String.Format("{0}", id);
            path += ".json";
            var response = await ServiceClient.SendAsync<Models.NormSets.Show.Request, Models.NormSets.Show.Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
