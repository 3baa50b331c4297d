/*
 * Request model for the announcement-category list, serialized with Newtonsoft.Json. Filters go
 * under "unified_filters" and sorting under "unified_sorting", each as a nested object.
 */
using Newtonsoft.Json;

namespace Member.Base.Api.Models.AnnouncementCategories.Index
{
    /// <summary>
    /// Lists announcement categories of a club, sorted by priority.
    /// </summary>
    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [JsonProperty("unified_sorting")]
        public UnifiedSortingHash UnifiedSorting { get; set; }

        public class UnifiedFiltersHash
        {
            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }

            [JsonProperty("club_id")]
            public long? ClubId { get; set; }

            /// <summary>
            /// Nullable, so each flag filter has three states: true, false or unset.
            /// </summary>
            [JsonProperty("is_overall_category")]
            public bool? IsOverallCategory { get; set; }

            [JsonProperty("starred")]
            public bool? Starred { get; set; }

            [JsonProperty("disabled")]
            public bool? Disabled { get; set; }
        }

        public class UnifiedSortingHash
        {
            /// <summary>
            /// A flag, not a value to sort by; null leaves it unset.
            /// </summary>
            [JsonProperty("priority")]
            public bool? Priority { get; set; }
        }
    }
}
