/*
 * Reads club settings: the request has no fields and the response wraps one club Settings object
 * under the "settings" key.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Club;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Clubs.Settings
{
    public class Request : RequestMessage
    {

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("settings")]
        public Member.Base.Api.Models.Serialize.Club.Settings Settings { get; set; }
    }
}
