/*
 * Holds the filters for a diary listing request, which Newtonsoft.Json writes under the snake_case
 * keys set by each JsonProperty attribute.
 */
using Newtonsoft.Json;
using System;

namespace Brasalia.Core.Api.Models.Diaries.Index
{
    public class Request : RequestMessage
    {
        [JsonProperty("unified_filters")]
        public UnifiedFiltersHash UnifiedFilters { get; set; }
    }

    public class UnifiedFiltersHash
    {
        [JsonProperty("deleted")]
        public bool? Deleted { get; set; }

        /// <summary>
        /// Category is a plain string here, while the save request in Diaries.Show uses the
        /// DiaryCategory enum.
        /// </summary>
        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("exercise_id")]
        public long? ExerciseId { get; set; }

        [JsonProperty("workout_id")]
        public long? WorkoutId { get; set; }
    }
}
