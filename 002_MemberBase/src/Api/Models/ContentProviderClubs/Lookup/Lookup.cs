/*
 * Looks up clubs for content providers. The request filters by id, fulltext text and two
 * subscription flags, sorts by name and pages by start and count. The response returns club Lookup
 * entries under "data" with a count.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Club;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Member.Base.Api.Models.ContentProviderClubs.Lookup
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
            /// Every filter here is nullable, so each can be left null; with default settings those
            /// nulls are still written explicitly.
            /// </summary>
            [JsonProperty("id")]
            public long? Id { get; set; }

            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }

            [JsonProperty("subscribed_on_products")]
            public bool? SubscribedOnProducts { get; set; }

            [JsonProperty("subscribed_on_content")]
            public bool? SubscribedOnContent { get; set; }
        }

        public class UnifiedSortingHash
        {
            /// <summary>
            /// Name is a nullable bool; what true and false mean for sort order is not fixed in
            /// this model.
            /// </summary>
            [JsonProperty("name")]
            public bool? Name { get; set; }
        }

        public class LimitHash
        {
            /// <summary>
            /// Start and Count are non-nullable longs, so a LimitHash created without them sends
            /// start 0 and count 0.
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
        public List<Member.Base.Api.Models.Serialize.Club.Lookup> Data { get; set; }

        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
