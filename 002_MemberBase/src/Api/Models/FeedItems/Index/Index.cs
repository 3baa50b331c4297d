/*
 * Lists feed items with an optional id filter, an empty sorting block and start/count paging, and
 * returns feed item summaries under "data" with a count.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.FeedItem;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.FeedItems.Index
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
            /// Leaving Id null sets no id on the filter.
            /// </summary>
            [JsonProperty("id")]
            public long? Id { get; set; }
        }

        /// <summary>
        /// With no properties, this sorting block carries only its presence: an instance writes {}
        /// and null writes null.
        /// </summary>
        public class UnifiedSortingHash
        {

        }

        public class LimitHash
        {
            /// <summary>
            /// Unassigned paging values go out as 0.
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
        public List<Member.Base.Api.Models.Serialize.FeedItem.Index> Data { get; set; }

        /// <summary>
        /// Count is a separate long beside Data and is not computed from the list on this side.
        /// </summary>
        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
