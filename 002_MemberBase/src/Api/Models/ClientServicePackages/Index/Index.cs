/*
 * Defines the list call for client service packages. The request carries an optional status
 * filter, an optional refunded filter and a start/count page. The response returns one page of
 * package summaries with a count.
 */
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.ClientServicePackage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.ClientServicePackages.Index
{
    public class Request : RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        public class UnifiedFiltersHash
        {
            /// <summary>
            /// Nullable, so "no status filter" can be expressed as null, distinct from the explicit
            /// None member.
            /// </summary>
            [JsonProperty("status")]
            public StatusEnum? Status { get; set; }

            /// <summary>
            /// Each EnumMember value gives the wire string when the enum is written as a string;
            /// otherwise Newtonsoft writes the member's number, so None is 0 and Archived is 3, and
            /// reordering members changes what is sent.
            /// </summary>
            public enum StatusEnum
            {
                [EnumMember(Value = "none")]
                None,

                [EnumMember(Value = "active")]
                Active,

                [EnumMember(Value = "inactive")]
                Inactive,

                [EnumMember(Value = "archived")]
                Archived,
            }

            /// <summary>
            /// Refunded is nullable, so null leaves this filter unset while true or false is sent
            /// as given.
            /// </summary>
            [JsonProperty("refunded")]
            public bool? Refunded { get; set; }
        }

        public class LimitHash
        {
            [JsonProperty("start")]
            public long Start { get; set; }

            [JsonProperty("count")]
            public long Count { get; set; }
        }

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("client_service_packages")]
        public List<Member.Base.Api.Models.Serialize.ClientServicePackage.Index> ClientServicePackages { get; set; }

        /// <summary>
        /// Count travels beside the list and is not derived from the list's length on this side.
        /// </summary>
        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
