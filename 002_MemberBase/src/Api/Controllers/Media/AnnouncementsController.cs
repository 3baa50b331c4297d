/*
 * Reads announcements over GET: IndexAsync fetches the list and ShowAsync fetches one announcement
 * by id. Both methods fill in an empty request when given null. Index also forwards an optional
 * CancellationTokenSource and passes cached: true to ServiceClient, while Show does neither.
 */
using Member.Base.Api.Models.Announcements.Index;
using Member.Base.Api.Models.Announcements.Show;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Media
{
    public class AnnouncementsController : App.Platform.Api.Controller
    {
        public async Task<Models.Announcements.Index.Response> IndexAsync(Models.Announcements.Index.Request request, CancellationTokenSource cts = null)
        {
            request = request ?? new Models.Announcements.Index.Request();

            var path = "/api/unified/media/announcements.json";
            var response = await ServiceClient.SendAsync<Models.Announcements.Index.Request, Models.Announcements.Index.Response>(path, HttpMethod.Get, request, cts, cached: true);

            return response;
        }

        public async Task<Models.Announcements.Show.Response> ShowAsync(long id, Models.Announcements.Show.Request request = null)
        {
            request = request ?? new Models.Announcements.Show.Request();

            // The id is appended as a path segment; for id 7 the path is
            // /api/unified/media/announcements/7.json once the suffix is added.
            var path = "/api/unified/media/announcements/" + string.Format("{0}", id);
            path += ".json";
            var response = await ServiceClient.SendAsync<Models.Announcements.Show.Request, Models.Announcements.Show.Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
