/*
 * Request and response for listing services. Filters are nullable: activity category, trainer,
 * location, service category and working-time ids, full text, and a starred flag. Sorting offers a
 * nullable name flag, and the limit is a start/count window. The response returns service entries
 * with a separate count.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Services.Index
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

            [JsonProperty("activity_category_id")]
            public long? ActivityCategoryId { get; set; }

            [JsonProperty("trainer_id")]
            public long? TrainerId { get; set; }

            [JsonProperty("location_id")]
            public long? LocationId { get; set; }

            [JsonProperty("service_category_id")]
            public long? ServiceCategoryId { get; set; }

            [JsonProperty("service_working_time_id")]
            public long? ServiceWorkingTimeId { get; set; }

            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }

            /// <summary>
            /// Starred is a nullable bool, so besides true and false it can be left unset.
            /// </summary>
            [JsonProperty("starred")]
            public bool? Starred { get; set; }

        }

        public class UnifiedSortingHash
        {

            [JsonProperty("name")]
            public bool? Name { get; set; }

        }

        /// <summary>
        /// Both values default to 0 when not set, because they are non-nullable longs.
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
        [JsonProperty("services")]
        public List<Serialize.Service.Index> Services { get; set; }

        [JsonProperty("count")]
        public Int64 Count { get; set; }

    }
}
