/*
 * Calls the diaries endpoints. IndexAsync GETs the diary list, CreateIndexAsync POSTs a Show
 * request to the same collection path, and DeleteIndexAsync sends a DELETE for one id. The first
 * two methods replace a null request with an empty model. The delete passes no request model and
 * uses the SendAsync overload with a single type argument, typing the reply as ResponseMessage.
 */
using Brasalia.Core.Api.Models.Diaries.Index;
using Brasalia.Core.Api.Models.Diaries.Show;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Media
{
    /// <summary>
    /// Diary calls use request and response models from the Brasalia.Core.Api namespace rather than
    /// Member.Base.Api.
    /// </summary>
    public class DiariesController : App.Platform.Api.Controller
    {
        public async Task<Brasalia.Core.Api.Models.Diaries.Index.Response> IndexAsync(Brasalia.Core.Api.Models.Diaries.Index.Request request)
        {
            request = request ?? new Brasalia.Core.Api.Models.Diaries.Index.Request();

            var path = "/api/unified/media/diaries.json";
            var response = await ServiceClient.SendAsync<Brasalia.Core.Api.Models.Diaries.Index.Request, Brasalia.Core.Api.Models.Diaries.Index.Response>(path, HttpMethod.Get, request);

            return response;
        }

        public async Task<Brasalia.Core.Api.Models.Diaries.Show.Response> CreateIndexAsync(Brasalia.Core.Api.Models.Diaries.Show.Request request)
        {
            request = request ?? new Brasalia.Core.Api.Models.Diaries.Show.Request();

            // This is the same path IndexAsync uses; only the POST verb separates this call from
            // listing.
            var path = "/api/unified/media/diaries.json";
            var response = await ServiceClient.SendAsync<Brasalia.Core.Api.Models.Diaries.Show.Request, Brasalia.Core.Api.Models.Diaries.Show.Response>(path, HttpMethod.Post, request);

            return response;
        }

        public async Task<Brasalia.Core.Api.ResponseMessage> DeleteIndexAsync(long id)
        {
            // string.Format places the id inside the path, so id 3 gives
            // /api/unified/media/diaries/3.json.
            var path = string.Format("/api/unified/media/diaries/{0}.json", id);

            var response = await ServiceClient.SendAsync<Brasalia.Core.Api.ResponseMessage>(path, HttpMethod.Delete);

            return response;
        }
    }
}
