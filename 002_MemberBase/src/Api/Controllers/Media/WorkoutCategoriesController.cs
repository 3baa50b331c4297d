/*
 * Lists workout categories with a GET, passing cached: true to ServiceClient. An empty request
 * replaces null, and the typed response is returned as received.
 */
using Member.Base.Api.Models.WorkoutCategories.Index;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Media
{
    public class WorkoutCategoriesController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            request = request ?? new Request();

            var path = "/api/unified/media/workout_categories.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request, cached: true);

            return response;
        }
    }
}
