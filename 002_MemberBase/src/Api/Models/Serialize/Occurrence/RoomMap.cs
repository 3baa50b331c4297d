using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Occurrence
{
    /// <summary>
    /// The room of a class as a map of spots to pick from before joining.
    /// </summary>
    public class RoomMap
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
