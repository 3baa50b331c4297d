using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;


namespace Member.Base.Api.Models.Locations.Index
{
    /// <summary>
    /// Paged location search with optional filters and sorting.
    /// </summary>
    public class Request : RequestMessage
    {
        #region HashSales

        /// <summary>
        /// Unified Filters (optional)
        /// </summary>
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        /// <summary>
        /// ParentId and RegionId narrow results to one parent or region; null skips that filter.
        /// </summary>
        public class UnifiedFiltersHash
        {
            [JsonProperty("parent_id")]
            public long? ParentId { get; set; }

            [JsonProperty("region_id")]
            public long? RegionId { get; set; }

            /// <summary>
            /// Default: false
            /// </summary>
            [JsonProperty("hidden")]
            public bool? Hidden { get; set; }

            /// <summary>
            /// Free text search on locations.
            /// </summary>
            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }

            /// <summary>
            /// show only locations where client may have memberships, package or membership_trials (optional)
            /// </summary>
            [JsonProperty("memberships_client_id")]
            public long? MembershipsClientId { get; set; }

            /// <summary>
            /// Arrays of tags ID that allows to take specified locations (optional)
            /// </summary>
            [JsonProperty("tag_ids")]
            public long[] TagIds { get; set; }
        }

        /// <summary>
        /// Unified sorting (optional)
        /// </summary>
        [JsonProperty("unified_sorting")]
        public UnifiedSortingHash UnifiedSorting { get; set; }

        /// <summary>
        /// Name true sorts by name; null leaves the server's order.
        /// </summary>
        public class UnifiedSortingHash
        {
            /// <summary>
            /// Sorting by name
            /// </summary>
            [JsonProperty("name")]
            public bool? Name { get; set; }
        }

        /// <summary>
        /// Restriction (optional)
        /// </summary>
        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        /// <summary>
        /// Start is the offset and Count the page size, e.g. Start 0, Count 25 asks for the first
        /// 25 locations.
        /// </summary>
        public class LimitHash
        {
            /// <summary>
            /// offset
            /// </summary>
            [JsonProperty("start")]
            public long Start { get; set; }
            /// <summary>
            /// number of records
            /// </summary>
            [JsonProperty("count")]
            public long Count { get; set; }
        }
        #endregion
    }

    /// <summary>
    /// Count is the total number of matches and may exceed the length of Locations.
    /// </summary>
    public class Response : ResponseMessage
    {
        /// <summary>
        /// JSON array of `location`
        /// </summary>
        [JsonProperty("locations")]
        public List<Brasalia.Core.Api.Models.Serialize.Location.Index> Locations { get; set; }

        /// <summary>
        /// number of records
        /// </summary>
        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
