/*
 * Fetches announcement categories with a GET and passes cached: true to ServiceClient. Unlike most
 * controllers here, the request is forwarded exactly as given, with no empty default.
 */
using Member.Base.Api.Models.AnnouncementCategories.Index;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Media
{
    public class AnnouncementCategoriesController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request)
        {
            var path = "/api/unified/media/announcement_categories.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request, cached: true);
            return response;
        }
    }
}
