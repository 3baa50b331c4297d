using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.DoorAccessLog
{
    /// <summary>
    /// One pass of the member through a club door.
    /// </summary>
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
