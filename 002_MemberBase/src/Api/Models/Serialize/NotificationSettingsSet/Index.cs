using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.NotificationSettingsSet
{
    /// <summary>
    /// The member's notification settings as read.
    /// </summary>
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
