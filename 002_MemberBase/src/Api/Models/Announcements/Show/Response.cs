/*
 * Holds one full announcement, decoded from the "announcement" key as Serialize.Announcement.Show.
 */
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Announcements.Show
{
    public class Response : ResponseMessage
    {
        [JsonProperty("announcement")]
        public Serialize.Announcement.Show Announcement { get; set; }
    }
}
