/*
 * Message pair for fetching an occurrence's room map: the request has no fields of its own, and
 * the response returns the occurrence in its RoomMap shape.
 */
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Occurrence;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Occurrences.RoomMap
{
    public class Request : RequestMessage
    {
    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// Occurrence
        /// </summary>
        [JsonProperty("occurrence")]
        public Member.Base.Api.Models.Serialize.Occurrence.RoomMap Occurrence { get; set; }
    }
}
