/*
 * One opening-hours row, tied to a directory by DirectoryId. Start and end times stay as the
 * server's raw strings, and nothing here parses or checks them.
 */
using Newtonsoft.Json;
using System;

namespace Brasalia.Core.Api.Models.Serialize.DirectoryOpeningHours
{
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("directory_id")]
        public long DirectoryId { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("start_time")]
        public string StartTime { get; set; }

        [JsonProperty("end_time")]
        public string EndTime { get; set; }
    }
}
