/*
 * Request body for the version check, holding the app name and the platform. The EnumMember values
 * give the strings none, ios and android when the enum is written as a string.
 */
using Brasalia.Core.Api;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Versions.Check
{
    public class Request : RequestMessage
    {
        #region Properties

        [JsonProperty("app")] public string App { get; set; }
        [JsonProperty("platform")] public PlatformEnum Platform { get; set; }

        #endregion

        #region Models

        public enum PlatformEnum
        {
            [EnumMember(Value = "none")] None,
            [EnumMember(Value = "ios")] Ios,
            [EnumMember(Value = "android")] Android
        }

        #endregion
    }
}
