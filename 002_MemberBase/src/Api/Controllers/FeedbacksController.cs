using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers
{
    /// <summary>
    /// Messages a member sends to the club or one of its trainers.
    /// </summary>
    public class FeedbacksController : App.Platform.Api.Controller
    {
        public async Task<Models.Feedbacks.Create.Response> CreateAsync(Models.Feedbacks.Create.Request request)
        {
            request = request ?? new Models.Feedbacks.Create.Request();

            var response = await ServiceClient.SendAsync<Models.Feedbacks.Create.Request, Models.Feedbacks.Create.Response>("/api/unified/feedbacks.json", HttpMethod.Post, request);

            return response;
        }
    }
}
