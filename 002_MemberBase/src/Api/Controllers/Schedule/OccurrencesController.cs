using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using App.Platform.Extensions;
using Brasalia.Core.Api;
using Member.Base.Api.Models.Serialize.Occurrence;
using Action = Member.Base.Api.Models.Serialize.Occurrence.Action;

namespace Member.Base.Api.Controllers.Schedule
{
    /// <summary>
    /// The club's timetable: lists and shows classes and books, cancels or waits for them on behalf
    /// of a client.
    /// </summary>
    public class OccurrencesController : App.Platform.Api.Controller
    {
        private const string Path = "/api/unified/schedule/occurrences";

        /// <summary>
        /// The outcome of a booking action: the class as the server left it and whether the action
        /// went through.
        /// </summary>
        public class ActionResponse
        {
            public bool Success { get; set; }

            public Form Result { get; set; }

            /// <summary>
            /// The action was refused because the client has no credits left for the class.
            /// </summary>
            public bool IsNotEnoughCreditsError => !Success && (Result?.CreditsViolated ?? false);
        }

        public async Task<Models.Occurrences.Index.Response> IndexAsync(Models.Occurrences.Index.Request request, CancellationTokenSource cts = null)
        {
            request = request ?? new Models.Occurrences.Index.Request();

            var response = await ServiceClient.SendAsync<Models.Occurrences.Index.Request, Models.Occurrences.Index.Response>(Path + ".json", HttpMethod.Get, request, cts);

            return response;
        }

        public async Task<Models.Occurrences.Show.Response> ShowAsync(long id, Models.Occurrences.Show.Request request)
        {
            request = request ?? new Models.Occurrences.Show.Request();

            var path = string.Format("{0}/{1}.json", Path, id);
            var response = await ServiceClient.SendAsync<Models.Occurrences.Show.Request, Models.Occurrences.Show.Response>(path, HttpMethod.Get, request);

            return response;
        }

        public async Task<Models.Occurrences.RoomMap.Response> RoomMapAsync(long id, Models.Occurrences.RoomMap.Request request)
        {
            request = request ?? new Models.Occurrences.RoomMap.Request();

            var path = string.Format("{0}/{1}/room_map.json", Path, id);
            var response = await ServiceClient.SendAsync<Models.Occurrences.RoomMap.Request, Models.Occurrences.RoomMap.Response>(path, HttpMethod.Get, request);

            return response;
        }

        /// <summary>
        /// Posts the action to "/api/unified/schedule/occurrences/{id}/{action}.json", the action
        /// named as on the wire (join, late_cancel, ...). Precheck asks whether a join would go
        /// through without booking; a join carries the room map spot picked on a Form.
        /// </summary>
        public async Task<ActionResponse> PerformActionAsync(IOccurrence occurrence, Action action, Models.Serialize.Client.Index client)
        {
            var path = string.Format("{0}/{1}/{2}.json", Path, occurrence.Id, EnumExtension.ToEnumString(action));
            var clientId = client?.Id;

            switch (action)
            {
                case Action.Join:
                case Action.Precheck:
                    return await PostActionAsync(path, new Models.Occurrences.Join.Request { ClientId = clientId, RoomMapSpotId = (occurrence as Form)?.RoomMapSpotId },
                        (Models.Occurrences.Join.Response r) => r.Occurrence);
                case Action.Cancel:
                    return await PostActionAsync(path, new Models.Occurrences.Cancel.Request { ClientId = clientId }, (Models.Occurrences.Cancel.Response r) => r.Occurrence);
                case Action.LateCancel:
                    return await PostActionAsync(path, new Models.Occurrences.LateCancel.Request { ClientId = clientId }, (Models.Occurrences.LateCancel.Response r) => r.Occurrence);
                case Action.Leave:
                    return await PostActionAsync(path, new Models.Occurrences.Leave.Request { ClientId = clientId }, (Models.Occurrences.Leave.Response r) => r.Occurrence);
                case Action.Decline:
                    return await PostActionAsync(path, new Models.Occurrences.Decline.Request { ClientId = clientId }, (Models.Occurrences.Decline.Response r) => r.Occurrence);
                case Action.Wait:
                    return await PostActionAsync(path, new Models.Occurrences.Wait.Request { ClientId = clientId }, (Models.Occurrences.Wait.Response r) => r.Occurrence);
                default:
                    return new ActionResponse();
            }
        }

        private async Task<ActionResponse> PostActionAsync<TRequest, TResponse>(string path, TRequest request, System.Func<TResponse, Form> occurrence)
            where TResponse : ResponseMessage, new()
        {
            var response = await ServiceClient.SendAsync<TRequest, TResponse>(path, HttpMethod.Post, request);
            return new ActionResponse { Success = response.IsSuccessStatusCode, Result = occurrence(response) };
        }
    }
}
