using System.Net.Http;
using System.Threading.Tasks;
using Member.Base.Api.Models.TrainerActivities.Index;

namespace Member.Base.Api.Controllers.Services
{
    /// <summary>
    /// The services trainers offer, in the list made for the member app.
    /// </summary>
    public class TrainerActivitiesController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsyncMobile(Request request)
        {
            request = request ?? new Request();

            var path = "/api/unified/services/trainer_activities/mobile.json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
