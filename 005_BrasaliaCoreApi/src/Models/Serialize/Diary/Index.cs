/*
 * Describes one diary entry as the listing returns it. It has an id, a category held as a raw
 * string and a description, then a deleted flag, a creation time and optional exercise figures.
 */
using Newtonsoft.Json;
using System;

namespace Brasalia.Core.Api.Models.Serialize.Diary
{
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("deleted")]
        public bool? Deleted { get; set; }

        /// <summary>
        /// Nullable, so an entry without a timestamp reads as null rather than DateTime.MinValue.
        /// </summary>
        [JsonProperty("created_at")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty("exercise_id")]
        public long? ExerciseId { get; set; }

        [JsonProperty("workout_id")]
        public long? WorkoutId { get; set; }

        /// <summary>
        /// These exercise fields are nullable, so entries without exercise data read as null rather
        /// than 0.
        /// </summary>
        [JsonProperty("exercise_sets")]
        public long? ExerciseSets { get; set; }

        [JsonProperty("exercise_reps")]
        public long? ExerciseReps { get; set; }

        [JsonProperty("exercise_weight")]
        public long? ExerciseWeight { get; set; }
    }
}
