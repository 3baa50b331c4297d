using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Region
{
    /// <summary>
    /// A region that groups club locations; locations point at it through RegionId.
    /// </summary>
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("disabled")]
        public bool Disabled { get; set; }
    }
}
