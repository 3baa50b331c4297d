/*
 * Message pair for showing one occurrence. The request may name a client under "client_id", and
 * the response may return the occurrence in its Form shape.
 */
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Occurrence;



namespace Member.Base.Api.Models.Occurrences.Show
{
    public class Request : RequestMessage
    {
        /// <summary>
        /// Client (optional)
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
