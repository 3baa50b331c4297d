using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.NotificationSettingsSet
{
    /// <summary>
    /// The member's notification settings as sent for an update and echoed back.
    /// </summary>
    public class Form
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
