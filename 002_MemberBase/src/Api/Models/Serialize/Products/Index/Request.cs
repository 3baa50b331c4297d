using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Products.Index
{
    /// <summary>
    /// Lists the top-up products, filtered by text and limited in number.
    /// </summary>
    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFilters UnifiedFilters { get; set; }

        [JsonProperty("limit")]
        public Limit Limit { get; set; }
    }
}
