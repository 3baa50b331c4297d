using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.NormSet
{
    /// <summary>
    /// A set of norms that benchmark values are scored against, as listed.
    /// </summary>
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
