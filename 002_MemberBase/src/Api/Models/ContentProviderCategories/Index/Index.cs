/*
 * Lists content provider categories with optional type and disabled filters, priority sorting and
 * start/count paging. The response puts the page under "data" with a count. Its TypeEnum is also
 * imported by the product types call, which returns arrays of it.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.ContentProviderCategory;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.ContentProviderCategories.Index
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
            [JsonProperty("type")]
            public TypeEnum? Type { get; set; }

            /// <summary>
            /// EnumMember strings apply when the enum is written as text; as numbers, the members
            /// run from None at 0 to Workout at 4. The product types response reuses this enum, so
            /// any change here changes that response too.
            /// </summary>
            public enum TypeEnum
            {
                [EnumMember(Value = "none")]
                None,

                [EnumMember(Value = "program")]
                Program,

                [EnumMember(Value = "video")]
                Video,

                [EnumMember(Value = "merchandise")]
                Merchandise,

                [EnumMember(Value = "workout")]
                Workout,
            }

            /// <summary>
            /// Disabled is nullable, so null leaves the flag unset in the filter.
            /// </summary>
            [JsonProperty("disabled")]
            public bool? Disabled { get; set; }
        }

        public class UnifiedSortingHash
        {
            /// <summary>
            /// Priority is a nullable bool; null leaves it unset, while true or false is sent as
            /// given.
            /// </summary>
            [JsonProperty("priority")]
            public bool? Priority { get; set; }
        }

        public class LimitHash
        {
            [JsonProperty("start")]
            public long Start { get; set; }

            [JsonProperty("count")]
            public long Count { get; set; }
        }

    }

    /// <summary>
    /// Count sits beside Data and is not computed from the list on this side.
    /// </summary>
    public class Response : ResponseMessage
    {
        [JsonProperty("data")]
        public List<Member.Base.Api.Models.Serialize.ContentProviderCategory.Index> Data { get; set; }

        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
