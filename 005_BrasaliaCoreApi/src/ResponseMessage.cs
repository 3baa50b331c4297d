/*
 * Base for response models, holding transport details that JsonIgnore keeps out of the JSON body,
 * so they must be set after deserialization.
 */
using Brasalia.Core.Api;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http.Headers;

namespace Brasalia.Core.Api
{
    public class ResponseMessage
    {
        [JsonIgnore]
        public HttpResponseHeaders Headers { get; set; }

        [JsonIgnore]
        public StatusCode StatusCode { get; set; }

        [JsonIgnore]
        public HttpStatusCode HttpStatusCode { get; set; }

        /// <summary>
        /// Success follows the app-level StatusCode, not HttpStatusCode, so an HTTP 200 reply left
        /// at StatusCode.None reports false.
        /// </summary>
        [JsonIgnore]
        public bool IsSuccessStatusCode { get => StatusCode == StatusCode.Completed; }

        public ResponseMessage()
        {

        }
    }
}
