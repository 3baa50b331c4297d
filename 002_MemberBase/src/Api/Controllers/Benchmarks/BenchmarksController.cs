/*
 * Wraps the benchmarks endpoints of the unified API as typed async calls for listing, creating and
 * updating. Each method replaces a null request with an empty model and builds a path ending in
 * .json. It then hands the path, HTTP verb and request to the inherited ServiceClient and returns
 * its typed response unchanged. Index and Create share one collection path and differ only by
 * verb.
 */
using Member.Base.Api.Models.Benchmarks.Create;
using Member.Base.Api.Models.Benchmarks.Index;
using Member.Base.Api.Models.Benchmarks.Update;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Benchmarks
{
    public class BenchmarksController : App.Platform.Api.Controller
    {
        public async Task<Models.Benchmarks.Index.Response> IndexAsync(Models.Benchmarks.Index.Request request = null)
        {
            // A null argument becomes an empty request, so ServiceClient is given a model to send
            // even when the caller passes nothing.
            request = request ?? new Models.Benchmarks.Index.Request();

            var path = "/api/unified/benchmarks/benchmarks";
            path += ".json";
            var response = await ServiceClient.SendAsync<Models.Benchmarks.Index.Request, Models.Benchmarks.Index.Response>(path, HttpMethod.Get, request);

            return response;
        }

        public async Task<Models.Benchmarks.Create.Response> CreateAsync(Models.Benchmarks.Create.Request request = null)
        {
            request = request ?? new Models.Benchmarks.Create.Request();

            var path = "/api/unified/benchmarks/benchmarks";
            path += ".json";
            var response = await ServiceClient.SendAsync<Models.Benchmarks.Create.Request, Models.Benchmarks.Create.Response>(path, HttpMethod.Post, request);

            return response;
        }

        public async Task<Models.Benchmarks.Update.Response> UpdateAsync(long id, Models.Benchmarks.Update.Request request = null)
        {
            request = request ?? new Models.Benchmarks.Update.Request();

            // The id becomes a path segment; for id 42 the final path is
            // /api/unified/benchmarks/benchmarks/42.json.
            var path = "/api/unified/benchmarks/benchmarks/" + String.Format("{0}", id);
            path += ".json";
            var response = await ServiceClient.SendAsync<Models.Benchmarks.Update.Request, Models.Benchmarks.Update.Response>(path, HttpMethod.Put, request);

            return response;
        }
    }
}
