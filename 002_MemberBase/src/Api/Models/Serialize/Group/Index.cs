using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Group
{
    /// <summary>
    /// A group of clients, as listed.
    /// </summary>
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
