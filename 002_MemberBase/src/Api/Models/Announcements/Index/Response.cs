/*
 * Wraps the announcement list decoded from the "announcements" array as
 * Serialize.Announcement.Index items.
 */
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Announcements.Index
{
    public class Response : ResponseMessage
    {
        [JsonProperty("announcements")]
        public List<Serialize.Announcement.Index> Announcements { get; set; }
    }
}
