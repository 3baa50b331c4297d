/*
 * Request body for the workout list, with optional filters, paging and sorting grouped under their
 * JSON keys.
 */
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Workouts.Index
{
    public class Request : RequestMessage
    {
        #region Properties

        [JsonProperty("unified_filters")] public UnifiedFiltersHash UnifiedFilters { get; set; }
        [JsonProperty("limit")] public LimitHash Limit { get; set; }
        [JsonProperty("unified_sorting")] public UnifiedSortingHash UnifiedSorting { get; set; }

        #endregion

        #region Models

        #region UnifiedFilters

        public class UnifiedFiltersHash
        {
            [JsonProperty("fulltext")] public string Fulltext { get; set; }
            /// <summary>
            /// Categories and tags are filtered by lists of ids, so one request can name several of
            /// each.
            /// </summary>
            [JsonProperty("category_ids")] public List<long> CategoryIds { get; set; }
            [JsonProperty("my")] public bool? My { get; set; }
            [JsonProperty("disabled")] public bool? Disabled { get; set; }
            [JsonProperty("starred")] public bool? Starred { get; set; }
            [JsonProperty("tag_ids")] public List<long> TagIds { get; set; }
        }

        #endregion

        #region Limit

        /// <summary>
        /// Unlike the filters, Start and Count are not nullable, so they always carry a value, 0 by
        /// default.
        /// </summary>
        public class LimitHash
        {
            [JsonProperty("start")] public long Start { get; set; }
            [JsonProperty("count")] public long Count { get; set; }
        }

        #endregion

        #region UnifiedSorting

        /// <summary>
        /// Two nullable sort flags, one for title and one for creation time.
        /// </summary>
        public class UnifiedSortingHash
        {
            [JsonProperty("title")] public bool? Title { get; set; }
            [JsonProperty("created_at")] public bool? CreatedAt { get; set; }
        }

        #endregion

        #endregion
    }
}
