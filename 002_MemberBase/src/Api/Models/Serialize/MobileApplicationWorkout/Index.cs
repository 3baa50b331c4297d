using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.MobileApplicationWorkout
{
    /// <summary>
    /// Club settings for one workouts menu entry: its title and whether it is shown.
    /// </summary>
    public class Index
    {
        [JsonProperty("button")]
        public Button Button { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("visible")]
        public bool Visible { get; set; }
    }
}
