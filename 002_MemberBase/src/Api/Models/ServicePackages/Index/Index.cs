/*
 * Request and response for listing service packages. Filters combine full text, optional trainer,
 * location, payee, category, occurrence and payment-provider criteria, and id arrays for credit
 * services and tags. Sorting has nullable name and position flags, and the limit is a start/count
 * window. The response returns package entries and a separate count.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.ServicePackages.Index
{
    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        [JsonProperty("unified_sorting")]
        public UnifiedSortingHash UnifiedSorting { get; set; }

        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        /// <summary>
        /// Each filter is nullable or a reference type, so any of them can be left unset on its
        /// own.
        /// </summary>
        public class UnifiedFiltersHash
        {

            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }

            [JsonProperty("trainer_id")]
            public long? TrainerId { get; set; }

            [JsonProperty("location_id")]
            public long? LocationId { get; set; }

            [JsonProperty("trainer_as_payee_id")]
            public long? TrainerAsPayeeId { get; set; }

            [JsonProperty("service_category_id")]
            public long? ServiceCategoryId { get; set; }

            [JsonProperty("payment_provider")]
            public PaymentProvider? PaymentProvider { get; set; }

            [JsonProperty("occurrence_id")]
            public long? OccurrenceId { get; set; }

            /// <summary>
            /// Array filters hold lists of ids, which are longs like the single-id filters above.
            /// </summary>
            [JsonProperty("credit_service_ids")]
            public long[] CreditServiceIds { get; set; }

            [JsonProperty("tag_ids")]
            public long[] TagIds { get; set; }

        }

        public class UnifiedSortingHash
        {

            [JsonProperty("name")]
            public bool? Name { get; set; }

            [JsonProperty("position")]
            public bool? Position { get; set; }

        }

        /// <summary>
        /// start and count are plain longs, so both are sent whenever a limit object is set, and an
        /// unset value is 0.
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
        [JsonProperty("service_packages")]
        public List<Serialize.ServicePackage.Index> ServicePackages { get; set; }

        [JsonProperty("count")]
        public Int64 Count { get; set; }

    }
}
