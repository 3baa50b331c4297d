/*
 * Message pair for updating a notification settings set: the request sends the Form shape under
 * "notification_settings_set", and the response returns the same shape under the same key.
 */
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.NotificationSettingsSet;


namespace Member.Base.Api.Models.NotificationSettingsSet.Update
{
    /// <summary>
    /// This sends Form, not the Index shape that the personal read returns, so a change to one type
    /// does not change the other.
    /// </summary>
    public class Request : RequestMessage
    {
        /// <summary>
        /// NotificationSettingsSet settings (required)
        /// </summary>
        [JsonProperty("notification_settings_set")]
        public Member.Base.Api.Models.Serialize.NotificationSettingsSet.Form NotificationSettingsSet { get; set; }
    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// NotificationSettingsSet settings (optional)
        /// </summary>
        [JsonProperty("notification_settings_set")]
        public Member.Base.Api.Models.Serialize.NotificationSettingsSet.Form NotificationSettingsSet { get; set; }
    }
}
