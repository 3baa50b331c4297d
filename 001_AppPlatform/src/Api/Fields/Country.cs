/*
 * Holds one country record as read from JSON, with each property bound to its snake_case key such
 * as dialing_code.
 */
using Newtonsoft.Json;

namespace App.Platform.Api.Fields
{
    public class Country
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("abbr")]
        public string Abbr { get; set; }

        [JsonProperty("dialing_code")]
        public string DialingCode { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
