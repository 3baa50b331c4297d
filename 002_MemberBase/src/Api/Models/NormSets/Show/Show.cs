/*
 * Message pair for showing one norm set: the request has no fields of its own, and the response
 * wraps the detailed norm set under the "norm_set" key.
 */
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.NormSet;


namespace Member.Base.Api.Models.NormSets.Show
{
    public class Request : RequestMessage
    {
    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// JSON object `norm_set`
        /// </summary>
        [JsonProperty("norm_set")]
        public Member.Base.Api.Models.Serialize.NormSet.Show NormSet { get; set; }
    }
}
