using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.NormSet;



namespace Member.Base.Api.Models.NormSets.Index
{
    /// <summary>
    /// Paged norm set search; every filter is optional.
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
        /// Disabled left null falls back to the server default of false.
        /// </summary>
        public class UnifiedFiltersHash
        {
            /// <summary>
            /// Full text search (optional)
            /// </summary>
            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }

            /// <summary>
            /// Default: false (optional)
            /// </summary>
            [JsonProperty("disabled")]
            public bool? Disabled { get; set; }
        }

        /// <summary>
        /// Restriction (optional)
        /// </summary>
        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        /// <summary>
        /// Start is the offset and Count the page size, e.g. Start 10, Count 10 asks for the second
        /// page of ten.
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
    /// Count is the total number of matches, not the length of NormSets.
    /// </summary>
    public class Response : ResponseMessage
    {
        /// <summary>
        /// JSON Array of `norm_set`
        /// </summary>
        [JsonProperty("norm_sets")]
        public List<Member.Base.Api.Models.Serialize.NormSet.Index> NormSets { get; set; }

        /// <summary>
        /// number of records
        /// </summary>
        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
