using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;



namespace Member.Base.Api.Models.Gates.Unlock
{
    /// <summary>
    /// Asks the server to unlock a gate; both fields are optional strings.
    /// </summary>
    public class Request : RequestMessage
    {
        /// <summary>
        /// Authorization key to be able to open the gate (optional)
        /// </summary>
        [JsonProperty("authkey")]
        public string Authkey { get; set; }

        /// <summary>
        /// Locks group id (optional)
        /// </summary>
        [JsonProperty("systemNo")]
        public string SystemNo { get; set; }
    }

    /// <summary>
    /// Code is a string, not a number, so compare it as text.
    /// </summary>
    public class Response : ResponseMessage
    {
        /// <summary>
        /// Comment (optional)
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// Status Code (optional)
        /// </summary>
        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
