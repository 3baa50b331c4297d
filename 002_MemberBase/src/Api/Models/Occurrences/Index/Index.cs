using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Occurrence;



namespace Member.Base.Api.Models.Occurrences.Index
{
    /// <summary>
    /// Schedule query; ClientId appears both at top level and inside the filters, and each is sent
    /// as its own JSON key.
    /// </summary>
    public class Request : RequestMessage
    {
        #region HashSales

        /// <summary>
        /// Unified filters (optional)
        /// </summary>
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        /// <summary>
        /// Since and Till are non-nullable, so leaving them unset sends DateTime.MinValue instead
        /// of omitting them.
        /// </summary>
        public class UnifiedFiltersHash
        {
            /// <summary>
            ///  start (required)
            /// </summary>
            [JsonProperty("since")]
            public DateTime Since { get; set; }

            /// <summary>
            /// end (required) 
            /// </summary>
            [JsonProperty("till")]
            public DateTime Till { get; set; }

            /// <summary>
            /// Client id (optional)
            /// </summary>
            [JsonProperty("client_id")]
            public long? ClientId { get; set; }

            /// <summary>
            /// Arrays of locations ID that allows to take records specified locations (optional)
            /// </summary>
            [JsonProperty("location_id")]
            public long[] LocationId { get; set; }

            /// <summary>
            /// Service id (optional)
            /// </summary>
            [JsonProperty("service_id")]
            public long? ServiceId { get; set; }

            /// <summary>
            /// Service category id (optional)
            /// </summary>
            [JsonProperty("service_category_id")]
            public long[] ServiceCategoryId { get; set; }

            /// <summary>
            /// Activity category id (optional)
            /// </summary>
            [JsonProperty("activity_category_id")]
            public long? ActivityCategoryId { get; set; }

            /// <summary>
            /// Starred by client (optional)
            /// </summary>
            [JsonProperty("starred")]
            public bool? Starred { get; set; }

            /// <summary>
            /// Visible on schedule (optional)
            /// </summary>
            [JsonProperty("visible_on_schedule")]
            public bool? VisibleOnSchedule { get; set; }

            /// <summary>
            /// Individual (optional)
            /// </summary>
            [JsonProperty("individual")]
            public bool? Individual { get; set; }

            /// <summary>
            /// Arrays of trainer ID that allows to take records specified trainers (optional)
            /// </summary>
            [JsonProperty("trainer_id")]
            public long[] TrainerId { get; set; }

            /// <summary>
            /// Tags ids filter (optional)
            /// </summary>
            [JsonProperty("tag_ids")]
            public long[] TagIds { get; set; }

            /// <summary>
            /// Service Tags ids filter (optional)
            /// </summary>
            [JsonProperty("service_tag_ids")]
            public long[] ServiceTagIds { get; set; }
        }

        #endregion

        /// <summary>
        /// Restriction (optional)
        /// </summary>
        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        /// <summary>
        /// Start is the offset and Count the page size, e.g. Start 0, Count 50 asks for the first
        /// fifty occurrences.
        /// </summary>
        public class LimitHash
        {
            /// <summary>
            /// offset
            /// </summary>
            [JsonProperty("start")]
            public long Start { get; set; }
            /// <summary>
            /// number of records
            /// </summary>
            [JsonProperty("count")]
            public long Count { get; set; }
        }

        /// <summary>
        /// Specify Client (optional)
        /// </summary>
        [JsonProperty("client_id")]
        public long? ClientId { get; set; }
    }

    /// <summary>
    /// Count is the total number of matches and may exceed the length of Occurrences.
    /// </summary>
    public class Response : ResponseMessage
    {
        /// <summary>
        /// JSON Array of `occurrence`
        /// </summary>
        [JsonProperty("occurrences")]
        public List<Member.Base.Api.Models.Serialize.Occurrence.Index> Occurrences { get; set; }

        /// <summary>
        /// number of records
        /// </summary>
        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
