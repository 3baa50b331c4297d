using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Excercise
{
    /// <summary>
    /// One exercise of a workout. Times are in seconds. A Time exercise runs Work once; a Tabata
    /// one runs Prepare, then Cycles of Work and Rest, Sessions times; for Sets_Reps, Sessions and
    /// Cycles are the sets and reps and Notes the weight.
    /// </summary>
    public class Show
    {
        public enum KindEnum
        {
            [EnumMember(Value = "none")] None,
            [EnumMember(Value = "time")] Time,
            [EnumMember(Value = "tabata")] Tabata,
            [EnumMember(Value = "sets_reps")] Sets_Reps
        }

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("kind")]
        public KindEnum Kind { get; set; }

        [JsonProperty("note")]
        public string Note { get; set; }

        /// <summary>
        /// Heading of the part of the workout this exercise starts; blank inside a part.
        /// </summary>
        [JsonProperty("section_title")]
        public string SectionTitle { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        [JsonProperty("thumbnail_url")]
        public string ThumbnailUrl { get; set; }

        [JsonProperty("prepare")]
        public long Prepare { get; set; }

        [JsonProperty("work")]
        public long Work { get; set; }

        [JsonProperty("rest")]
        public long Rest { get; set; }

        [JsonProperty("sessions")]
        public long Sessions { get; set; }

        [JsonProperty("cycles")]
        public long Cycles { get; set; }

        [JsonProperty("total_time")]
        public long TotalTime { get; set; }

        [JsonProperty("kcals")]
        public long? Kcals { get; set; }

        [JsonProperty("loop_video")]
        public Video LoopVideo { get; set; }

        [JsonProperty("preview_video")]
        public Video PreviewVideo { get; set; }

        [JsonProperty("prepare_audio_file_url")]
        public string PrepareAudioFileUrl { get; set; }

        [JsonProperty("work_audio_file_url")]
        public string WorkAudioFileUrl { get; set; }

        [JsonProperty("rest_audio_file_url")]
        public string RestAudioFileUrl { get; set; }

        /// <summary>
        /// A media item of the exercise. Kind "image" marks a still picture; PlayerUrl is the page
        /// that plays a hosted video, FileUrl the file that is downloaded for offline use.
        /// </summary>
        public class Video
        {
            [JsonProperty("kind")]
            public string Kind { get; set; }

            [JsonProperty("url")]
            public string Url { get; set; }

            [JsonProperty("player_url")]
            public string PlayerUrl { get; set; }

            [JsonProperty("file_url")]
            public string FileUrl { get; set; }

            [JsonProperty("sub_title")]
            public string SubTitle { get; set; }

            [JsonProperty("description")]
            public string Description { get; set; }
        }
    }
}
