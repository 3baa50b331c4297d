/*
 * Holds one communication to display: its subject, its body and its delivery time, which stays
 * null when the server sends none.
 */
using Newtonsoft.Json;
using System;

namespace Member.Base.Api.Models.Serialize.Communication
{
    public class Show
    {
        [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("subject")] public string Subject { get; set; }

        [JsonProperty("body")] public string Body { get; set; }

        [JsonProperty("deliver_at")] public DateTime? DeliverAt { get; set; }
    }
}
