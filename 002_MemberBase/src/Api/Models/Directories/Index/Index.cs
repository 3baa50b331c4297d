/*
 * Lists directories filtered by region ids and fulltext text, paged by start and count and sorted
 * by name. The response returns directory Show entries under "directories" with a count.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Directories.Index
{
    public class Request : RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        /// <summary>
        /// UnifiedSorting is declared after Limit, so it follows "limit" in serialized output,
        /// since Newtonsoft keeps declaration order unless an Order is set.
        /// </summary>
        [JsonProperty("unified_sorting")]
        public UnifiedSortingHash UnifiedSorting { get; set; }

        public class UnifiedFiltersHash
        {
            /// <summary>
            /// RegionIds is a list of strings, sent as a JSON array of strings; null is written as
            /// null.
            /// </summary>
            [JsonProperty("region_ids")]
            public List<string> RegionIds { get; set; }

            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }
        }

        public class LimitHash
        {
            [JsonProperty("start")]
            public long Start { get; set; }

            [JsonProperty("count")]
            public long Count { get; set; }
        }

        public class UnifiedSortingHash
        {
            [JsonProperty("name")]
            public bool? Name { get; set; }
        }

    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// The list uses the core Show shape, the same one the single-directory call returns.
        /// </summary>
        [JsonProperty("directories")]
        public List<Brasalia.Core.Api.Models.Serialize.Directory.Show> Directories { get; set; }

        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
