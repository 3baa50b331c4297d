/*
 * Describes a service category as nested in a directory. It holds an id, an internal name, the
 * name shown in the member app, a description, and logo and video URLs, all kept as plain strings.
 */
using Newtonsoft.Json;
using System;

namespace Brasalia.Core.Api.Models.Serialize.ServiceCategory
{
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("name_in_member_app")]
        public string NameInMemberApp { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("logo_url")]
        public string LogoUrl { get; set; }

        [JsonProperty("video_url")]
        public string VideoUrl { get; set; }
    }
}
