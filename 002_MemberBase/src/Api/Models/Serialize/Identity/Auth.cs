using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Identity
{
    /// <summary>
    /// The signed-in identity; BrasaliaToken is sent back on every request and kept to sign in
    /// again.
    /// </summary>
    public class Auth
    {
        [JsonProperty("brasalia_token")]
        public string BrasaliaToken { get; set; }
    }
}
