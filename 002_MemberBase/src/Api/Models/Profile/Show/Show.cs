/*
 * Message pair for reading the user profile: the request has no fields of its own, and the
 * response returns the user settings in the Profile Form shape.
 */
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Profile;


namespace Member.Base.Api.Models.Profile.Show
{
    public class Request : RequestMessage
    {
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
