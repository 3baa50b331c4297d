/*
 * Maps the short lookup form of a service: its id, title, description and image URL, with no logic
 * of its own.
 */
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Service
{
    public class Lookup
    {
        #region Public Properties

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("image_url")]
        public string ImageUrl { get; set; }

        #endregion
    }
}
