/*
 * Request model for the announcement list; every filter sits in one nested object serialized under
 * "unified_filters".
 */
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Announcements.Index
{
    /// <summary>
    /// Lists announcements of the given categories and tags; a null filter is left out.
    /// </summary>
    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }

        public class UnifiedFiltersHash
        {
            /// <summary>
            /// Arrays of ids, so one request can cover several categories and tags at once.
            /// </summary>
            [JsonProperty("category_ids")]
            public long[] CategoryIds { get; set; }

            [JsonProperty("tag_ids")]
            public long[] TagIds { get; set; }

            [JsonProperty("starred")]
            public bool? Starred { get; set; }

            [JsonProperty("fulltext")]
            public string Fulltext { get; set; }

            /// <summary>
            /// Reuses the serialized announcement's kind enum, nullable so this filter can stay
            /// unset.
            /// </summary>
            [JsonProperty("kind")]
            public Serialize.Announcement.Index.KindEnum? Kind { get; set; }
        }
    }
}
