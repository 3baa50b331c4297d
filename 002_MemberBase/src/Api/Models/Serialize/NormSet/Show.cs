using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.NormSet
{
    /// <summary>
    /// A single norm set, as shown on its own or inside a confirmation.
    /// </summary>
    public class Show
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
