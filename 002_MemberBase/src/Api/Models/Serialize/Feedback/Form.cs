using App.Platform.Api.Fields;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Feedback
{
    /// <summary>
    /// Feedback a member sends to the club, echoed back once stored.
    /// </summary>
    public class Form
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("trainer_id")]
        public long? TrainerId { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        /// <summary>
        /// A photo the member attaches; sent as a multipart part.
        /// </summary>
        [JsonProperty("image")]
        public Attachment Image { get; set; }
    }
}
