using Newtonsoft.Json;

namespace Member.Base.Api.Models.ActivityCategories.Index
{
    /// <summary>
    /// Lists activity categories; the filters hash carries no filters yet.
    /// </summary>
    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        public class UnifiedFiltersHash
        {
        }
    }
}
