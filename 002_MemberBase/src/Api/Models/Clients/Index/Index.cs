using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Clients.Index
{
    /// <summary>
    /// Lists clients with many optional filters, sorted by id or name, one page at a time.
    /// </summary>
    public class Request : RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [JsonProperty("unified_sorting")]
        public UnifiedSortingHash UnifiedSorting { get; set; }

        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        public class UnifiedFiltersHash
        {
            /// <summary>
            /// Fulltext search for client name and email
            /// </summary>
            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }

            /// <summary>
            /// Filter client by alt_id
            /// </summary>
            [JsonProperty("alt_id")]
            public string AltId { get; set; }

            /// <summary>
            /// Array of ids to exclude from list
            /// </summary>
            [JsonProperty("exclude_ids")]
            public string ExcludeIds { get; set; }

            /// <summary>
            /// Filter options
            /// </summary>
            [JsonProperty("include")]
            public string Include { get; set; }

            /// <summary>
            /// Filter by client active state
            /// </summary>
            [JsonProperty("active")]
            public bool? Active { get; set; }

            /// <summary>
            /// Nullable, so null leaves this filter unset.
            /// </summary>
            [JsonProperty("private")]
            public bool? Private { get; set; }

            /// <summary>
            /// Client must have one of these group ids
            /// </summary>
            [JsonProperty("group_ids")]
            public string GroupIds { get; set; }

            /// <summary>
            /// Client must have one of these location ids
            /// </summary>
            [JsonProperty("location_ids")]
            public string LocationIds { get; set; }

            /// <summary>
            /// Filter client by status
            /// </summary>
            [JsonProperty("status")]
            public string Status { get; set; }

            /// <summary>
            /// Filter client by employee guardian angel ID
            /// </summary>
            [JsonProperty("guardian_angel")]
            public long? GuardianAngel { get; set; }

            /// <summary>
            /// Filter clients that have at least one active alert
            /// </summary>
            [JsonProperty("with_alerts")]
            public bool? WithAlerts { get; set; }

            /// <summary>
            /// Filter clients containing at least one disability
            /// </summary>
            [JsonProperty("with_disabilities")]
            public bool? WithDisabilities { get; set; }

            /// <summary>
            /// Filter clients with debt
            /// </summary>
            [JsonProperty("with_sessions_owed")]
            public bool? WithSessionsOwed { get; set; }
        }

        /// <summary>
        /// Each key is nullable, and only the keys that are set give a sort direction.
        /// </summary>
        public class UnifiedSortingHash
        {
            [JsonProperty("id")]
            public bool? Id { get; set; }

            [JsonProperty("name")]
            public bool? Name { get; set; }
        }

        /// <summary>
        /// Start is the offset and Count the page size; start 50 with count 50 asks for the second
        /// page of 50.
        /// </summary>
        public class LimitHash
        {
            [JsonProperty("start")]
            public long Start { get; set; }

            [JsonProperty("count")]
            public long Count { get; set; }
        }

    }

    /// <summary>
    /// Clients holds only the page, and Count can exceed it.
    /// </summary>
    public class Response : ResponseMessage
    {
        [JsonProperty("clients")]
        public List<Member.Base.Api.Models.Serialize.Client.Index> Clients { get; set; }

        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
