/*
 * Reply to the version check, carrying a version string and a URL from the server.
 */
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Versions.Check
{
    public class Response : ResponseMessage
    {
        #region Properties

        [JsonProperty("version")] public string Version { get; set; }
        [JsonProperty("url")] public string Url { get; set; }

        #endregion
    }
}
