/*
 * JSON model for a workout category, with its display fields (name, description, colour string,
 * logo URL) and hidden and starred flags.
 */
using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.WorkoutCategory
{
    public class Index
    {

        [JsonProperty("id")]
        public Int64 Id { get; set; }

        [JsonProperty("name")]
        public String Name { get; set; }

        [JsonProperty("description")]
        public String Description { get; set; }

        [JsonProperty("colour")]
        public String Colour { get; set; }

        [JsonProperty("hidden")]
        public Boolean Hidden { get; set; }

        [JsonProperty("logo_url")]
        public String LogoUrl { get; set; }

        [JsonProperty("starred")]
        public Boolean Starred { get; set; }
    }
}
