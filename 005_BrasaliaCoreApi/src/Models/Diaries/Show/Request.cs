/*
 * Carries one diary entry for a save request, with optional exercise details nested under their
 * own key.
 */
using Brasalia.Core.Api.Models.Serialize.Diary;
using Newtonsoft.Json;

namespace Brasalia.Core.Api.Models.Diaries.Show
{
    public class Request : RequestMessage
    {
        [JsonProperty("diary")]
        public Diary Diary { get; set; }
    }

    public class Diary
    {
        /// <summary>
        /// Newtonsoft.Json writes enums as numbers unless a StringEnumConverter is in use, and only
        /// that converter uses the EnumMember strings of DiaryCategory.
        /// </summary>
        [JsonProperty("category")]
        public DiaryCategory Category { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("deleted")]
        public bool? Deleted { get; set; }

        [JsonProperty("filename")]
        public string Filename { get; set; }

        [JsonProperty("excercise_diary_attributes")]
        public ExcerciseDiaryAttributes ExcerciseDiaryAttributes { get; set; }
    }

    public class ExcerciseDiaryAttributes
    {
        /// <summary>
        /// Keys must match the server's spelling exactly: this one is excercise_id, not the
        /// exercise_id used by the listing filters.
        /// </summary>
        [JsonProperty("excercise_id")]
        public long? ExcerciseId { get; set; }

        [JsonProperty("workout_id")]
        public long? WorkoutId { get; set; }

        /// <summary>
        /// Sets, reps and weight are sent as strings here, while the listing model reads them back
        /// as whole numbers.
        /// </summary>
        [JsonProperty("sets")]
        public string Sets { get; set; }

        [JsonProperty("reps")]
        public string Reps { get; set; }

        [JsonProperty("weight")]
        public string Weight { get; set; }
    }
}
