/*
 * Describes a content provider category from JSON, with its type, logo, product count and starred
 * flag.
 */
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.ContentProviderCategory
{
    public class Index
    {
        [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("name")] public string Name { get; set; }

        [JsonProperty("type")] public string Type { get; set; }

        /// <summary>
        /// Held as a string rather than a bool, so any truth test has to interpret the text.
        /// </summary>
        [JsonProperty("disabled")] public string Disabled { get; set; }

        [JsonProperty("logo_url")] public string LogoUrl { get; set; }

        [JsonProperty("products_count")] public long ProductsCount { get; set; }

        [JsonProperty("starred")] public bool Starred { get; set; }
    }
}
