using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Group;



namespace Member.Base.Api.Models.Groups.Index
{
    /// <summary>
    /// Paged group search; the flags pick which kinds of group come back.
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
        /// Each flag left null falls back to the server default of false.
        /// </summary>
        public class UnifiedFiltersHash
        {
            /// <summary>
            /// Id filters to a single group.
            /// </summary>
            [JsonProperty("id")]
            public long? Id { get; set; }

            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }

            /// <summary>
            /// Default: false
            /// </summary>
            [JsonProperty("clients")]
            public bool? Clients { get; set; }

            /// <summary>
            /// Default: false
            /// </summary>
            [JsonProperty("trainers")]
            public bool? Trainers { get; set; }

            /// <summary>
            /// Default: false
            /// </summary>
            [JsonProperty("generic")]
            public bool? Generic { get; set; }

            /// <summary>
            /// Default: false
            /// </summary>
            [JsonProperty("disabled")]
            public bool? Disabled { get; set; }

            /// <summary>
            /// Filter groups based on clients with active datt / membership / membership trial
            /// </summary>
            [JsonProperty("only_all_active_clients")]
            public bool? OnlyAllActiveClients { get; set; }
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
        /// Start is the offset and Count the page size, e.g. Start 40, Count 20 asks for records 41
        /// to 60.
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
    /// Count is the total number of matches, not the length of Groups.
    /// </summary>
    public class Response : ResponseMessage
    {
        /// <summary>
        /// JSON array of `group`
        /// </summary>
        [JsonProperty("groups")]
        public List<Member.Base.Api.Models.Serialize.Group.Index> Groups { get; set; }

        /// <summary>
        /// number of records
        /// </summary>
        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
