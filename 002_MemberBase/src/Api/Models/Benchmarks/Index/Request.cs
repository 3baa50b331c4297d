/*
 * Describes the query body for listing benchmarks. It holds a filter block for one user, with an
 * optional date window and disabled flag, and a paging block, each serialized by Newtonsoft.Json
 * under the attribute names.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Benchmark;
using Newtonsoft.Json;
using System;

namespace Member.Base.Api.Models.Benchmarks.Index
{
    public class Request : RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        public class UnifiedFiltersHash
        {
            [JsonProperty("user_id")]
            public long UserId { get; set; }

            /// <summary>
            /// Since and Till are nullable, so either end of the window can be left unset; with
            /// default serializer settings a null is still written as an explicit null.
            /// </summary>
            [JsonProperty("since")]
            public DateTime? Since { get; set; }

            [JsonProperty("till")]
            public DateTime? Till { get; set; }

            [JsonProperty("disabled")]
            public bool? Disabled { get; set; }
        }

        public class LimitHash
        {
            /// <summary>
            /// Start and Count are plain longs, so a LimitHash built without them sends 0 for both.
            /// </summary>
            [JsonProperty("start")]
            public long Start { get; set; }

            [JsonProperty("count")]
            public long Count { get; set; }
        }

    }
}
