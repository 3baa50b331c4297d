/*
 * Message pair for reading the personal notification settings set: the request has no fields of
 * its own, and the response returns the set in its Index shape under "notification_settings_set".
 */
using System;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.NotificationSettingsSet;


namespace Member.Base.Api.Models.NotificationSettingsSet.Personal
{
    public class Request : RequestMessage
    {
    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// NotificationSettingsSet settings (optional)
        /// </summary>
        [JsonProperty("notification_settings_set")]
        public Member.Base.Api.Models.Serialize.NotificationSettingsSet.Index NotificationSettingsSet { get; set; }
    }
}
