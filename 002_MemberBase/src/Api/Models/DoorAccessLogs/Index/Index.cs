/*
 * Lists door access logs filtered by an optional id and paged by start and count, returning
 * entries under "data" with a count.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.DoorAccessLog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.DoorAccessLogs.Index
{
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
            /// Id is nullable, so a filter block can be sent with no id set.
            /// </summary>
            [JsonProperty("id")]
            public long? Id { get; set; }
        }

        /// <summary>
        /// UnifiedSortingHash has no properties, so an instance serializes as an empty JSON object
        /// and a null one as null.
        /// </summary>
        public class UnifiedSortingHash
        {

        }

        public class LimitHash
        {
            /// <summary>
            /// Start and Count default to 0 when a LimitHash is created without them.
            /// </summary>
            [JsonProperty("start")]
            public long Start { get; set; }

            [JsonProperty("count")]
            public long Count { get; set; }
        }

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("data")]
        public List<Member.Base.Api.Models.Serialize.DoorAccessLog.Index> Data { get; set; }

        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
