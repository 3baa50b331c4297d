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
    }
}
