/*
 * Lists trainers and shows one trainer through GET requests on one base path, replacing a null
 * request with an empty one.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Users
{
    public class TrainersController : App.Platform.Api.Controller
    {
        private const string Path = "/api/unified/users/trainers";

        public async Task<Models.Trainers.Index.Response> IndexAsync(Models.Trainers.Index.Request request, CancellationTokenSource cts = null)
        {
            request = request ?? new Models.Trainers.Index.Request();

            // Only the list takes a cancellation source, passed on to the service client.
            var response = await ServiceClient.SendAsync<Models.Trainers.Index.Request, Models.Trainers.Index.Response>(Path + ".json", HttpMethod.Get, request, cts);

            return response;
        }

        public async Task<Models.Trainers.Show.Response> ShowAsync(long id, Models.Trainers.Show.Request request = null)
        {
            request = request ?? new Models.Trainers.Show.Request();

            // The trainer's id goes into the path, not the request body; id 42 gives
            // "/api/unified/users/trainers/42.json".
            var path = string.Format("{0}/{1}.json", Path, id);
            var response = await ServiceClient.SendAsync<Models.Trainers.Show.Request, Models.Trainers.Show.Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
