/*
 * Reads workouts through ServiceClient: IndexAsync fetches the list and ShowAsync fetches one
 * workout by id. Both methods use GET, substitute an empty request for null, and pass cached:
 * true.
 */
using Member.Base.Api.Models.Workouts.Index;
using Member.Base.Api.Models.Workouts.Show;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Media
{
    public class WorkoutsController : App.Platform.Api.Controller
    {
        public async Task<Models.Workouts.Index.Response> IndexAsync(Models.Workouts.Index.Request request = null)
        {
            request = request ?? new Models.Workouts.Index.Request();

            var path = "/api/unified/media/workouts.json";
            var response = await ServiceClient.SendAsync<Models.Workouts.Index.Request, Models.Workouts.Index.Response>(path, HttpMethod.Get, request, cached: true);

            return response;
        }

        public async Task<Models.Workouts.Show.Response> ShowAsync(long id, Models.Workouts.Show.Request request = null)
        {
            request = request ?? new Models.Workouts.Show.Request();

            // The id is formatted straight into the path, so id 12 yields
            // /api/unified/media/workouts/12.json.
            var path = string.Format("/api/unified/media/workouts/{0}.json", id);
            var response = await ServiceClient.SendAsync<Models.Workouts.Show.Request, Models.Workouts.Show.Response>(path, HttpMethod.Get, request, cached: true);

            return response;
        }
    }
}
