/*
 * Message pair for replacing the user settings. The request and the response both carry the user
 * under "user" in the same Profile Form shape, so the full form is sent each time.
 */
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Profile;



namespace Member.Base.Api.Models.Profile.Update
{
    public class Request : RequestMessage
    {
        /// <summary>
        /// Replace all user settings (required)
        /// </summary>
        [JsonProperty("user")]
        public Member.Base.Api.Models.Serialize.Profile.Form User { get; set; }
    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// User settings (optional)
        /// </summary>
        [JsonProperty("user")]
        public Member.Base.Api.Models.Serialize.Profile.Form User { get; set; }
    }
}
