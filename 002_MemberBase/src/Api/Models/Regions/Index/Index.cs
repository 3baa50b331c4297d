using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Region;


namespace Member.Base.Api.Models.Regions.Index
{
    /// <summary>
    /// Paged, filtered query for regions; every filter is optional and null ones are sent as JSON
    /// null.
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
        /// Unset fields stay null, so the server applies its own defaults, such as disabled being
        /// false.
        /// </summary>
        public class UnifiedFiltersHash
        {
            /// <summary>
            /// ID
            /// </summary>
            [JsonProperty("id")]
            public long? Id { get; set; }
            /// <summary>
            /// Default: false
            /// </summary>
            [JsonProperty("disabled")]
            public bool? Disabled { get; set; }
            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }
        }

        /// <summary>
        /// Restriction (optional)
        /// </summary>
        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        /// <summary>
        /// Start is a zero-based offset and Count the page size, e.g. Start 20, Count 10 asks for
        /// records 21 to 30.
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
    /// Count is the total number of matching records, which may exceed the length of Regions when a
    /// limit is used.
    /// </summary>
    public class Response : ResponseMessage
    {
        /// <summary>
        /// JSON Array of `region`
        /// </summary>
        [JsonProperty("regions")]
        public List<Member.Base.Api.Models.Serialize.Region.Index> Regions { get; set; }

        /// <summary>
        /// number of records
        /// </summary>
        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
