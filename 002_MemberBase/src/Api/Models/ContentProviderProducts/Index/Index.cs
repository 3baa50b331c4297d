/*
 * Lists content provider products filtered by purchase state, inactivity and category, sorted by
 * name and paged by start and count. The response returns product summaries under
 * "content_provider_products" with a count.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.ContentProviderProduct;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.ContentProviderProducts.Index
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
            /// Purchased and Inactive are nullable, so null leaves that filter unset in the model.
            /// </summary>
            [JsonProperty("purchased")]
            public bool? Purchased { get; set; }

            [JsonProperty("inactive")]
            public bool? Inactive { get; set; }

            /// <summary>
            /// CategoryIds are strings, not longs like most ids in these models, so they are sent
            /// as JSON strings; an empty list is written as [].
            /// </summary>
            [JsonProperty("category_ids")]
            public List<string> CategoryIds { get; set; }
        }

        public class UnifiedSortingHash
        {
            [JsonProperty("name")]
            public bool? Name { get; set; }
        }

        public class LimitHash
        {
            /// <summary>
            /// Both paging values fall back to 0 when not assigned.
            /// </summary>
            [JsonProperty("start")]
            public long Start { get; set; }

            [JsonProperty("count")]
            public long Count { get; set; }
        }

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("content_provider_products")]
        public List<Member.Base.Api.Models.Serialize.ContentProviderProduct.Index> ContentProviderProducts { get; set; }

        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
