/*
 * Fetches door access logs with a GET through the inherited ServiceClient. A new empty request
 * replaces null, and the typed response passes straight back to the caller.
 */
using Member.Base.Api.Models.DoorAccessLogs.Index;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Member.Base.Api.Controllers.Clubs
{
    public class DoorAccessLogsController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            request = request ?? new Request();

            var path = "/api/unified/clubs/door_access_logs";
            path += ".json";
            var response = await ServiceClient.SendAsync<Request, Response>(path, HttpMethod.Get, request);

            return response;
        }
    }
}
