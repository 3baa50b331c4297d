/*
 * Request body for the workout category list. Filters, sorting and paging are nested under the
 * unified_filters, unified_sorting and limit keys. Filter and sort fields are nullable, so a
 * caller can leave them null instead of choosing true or false.
 */
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.WorkoutCategories.Index
{
    public class Request : RequestMessage
    {
        #region Properties

        [JsonProperty("unified_filters")] public UnifiedFiltersHash UnifiedFilters { get; set; }
        [JsonProperty("unified_sorting")] public UnifiedSortingHash UnifiedSorting { get; set; }
        [JsonProperty("limit")] public LimitHash Limit { get; set; }

        #endregion

        #region Models

        #region UnifiedFilters

        public class UnifiedFiltersHash
        {
            /// <summary>
            /// Unlike ClubId, the id filter is a string, not a number.
            /// </summary>
            [JsonProperty("id")] public string Id { get; set; }
            [JsonProperty("fulltext")] public string Fulltext { get; set; }
            [JsonProperty("hidden")] public bool? Hidden { get; set; }
            [JsonProperty("starred")] public bool? Starred { get; set; }

            [JsonProperty("club_id")]
            public long? ClubId { get; set; }
        }

        #endregion

        #region UnifiedSorting

        public class UnifiedSortingHash
        {
            [JsonProperty("priority")] public bool? Priority { get; set; }
        }

        #endregion

        #region Limit

        /// <summary>
        /// Start and Count are plain longs, not nullable ones, so a LimitHash created without
        /// values carries 0 for both.
        /// </summary>
        public class LimitHash
        {
            [JsonProperty("start")] public long Start { get; set; }
            [JsonProperty("count")] public long Count { get; set; }
        }

        #endregion

        #endregion
    }
}
