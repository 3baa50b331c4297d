/*
 * Message pair for putting a client on the wait list for an occurrence: the request sends
 * "client_id", and the response may return the occurrence in its Form shape.
 */
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Occurrence;


namespace Member.Base.Api.Models.Occurrences.Wait
{
    public class Request : RequestMessage
    {
        /// <summary>
        /// Client (required)
        /// </summary>
        [JsonProperty("client_id")]
        public long? ClientId { get; set; }
    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// Occurrence (optional)
        /// </summary>
        [JsonProperty("occurrence")]
        public Member.Base.Api.Models.Serialize.Occurrence.Form Occurrence { get; set; }
    }
}
