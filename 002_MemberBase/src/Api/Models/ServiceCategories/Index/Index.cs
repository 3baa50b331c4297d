/*
 * Request and response for listing service categories. The request groups its options into filters
 * (name text and a nullable member-app flag), a nullable name sort flag and a paging window. The
 * response returns category entries plus a count, sent as a separate field.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.ServiceCategories.Index
{
    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [JsonProperty("unified_sorting")]
        public UnifiedSortingHash UnifiedSorting { get; set; }

        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        public class UnifiedFiltersHash
        {

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("show_in_member_app")]
            public bool? ShowInMemberApp { get; set; }

        }

        public class UnifiedSortingHash
        {

            [JsonProperty("name")]
            public bool? Name { get; set; }

        }

        /// <summary>
        /// Paging window: start and count are non-nullable, so a request that carries a LimitHash
        /// always sends both, defaulting to 0 when unset.
        /// </summary>
        public class LimitHash
        {

            [JsonProperty("start")]
            public long Start { get; set; }

            [JsonProperty("count")]
            public long Count { get; set; }

        }

    }

    public class Response : Brasalia.Core.Api.ResponseMessage
    {
        [JsonProperty("service_categories")]
        public List<Serialize.ServiceCategory.Index> ServiceCategories { get; set; }

        [JsonProperty("count")]
        public Int64 Count { get; set; }

    }
}
