/*
 * Free-text filter sent with the product list request.
 */
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Products.Index
{
    public class UnifiedFilters
    {
        [JsonProperty("fulltext")]
        public string Fulltext { get; set; }
    }
}
