using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Products.Index
{
    /// <summary>
    /// Count is the most products to return.
    /// </summary>
    public class Limit
    {
        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
