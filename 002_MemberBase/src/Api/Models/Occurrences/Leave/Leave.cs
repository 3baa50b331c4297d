/*
 * Message pair for leaving an occurrence for a client: the request sends the client id under
 * "client_id", and the response may return the occurrence in its Form shape.
 */
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Occurrence;


namespace Member.Base.Api.Models.Occurrences.Leave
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
