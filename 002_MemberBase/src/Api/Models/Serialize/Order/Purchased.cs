using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Order
{
    /// <summary>
    /// An order once it has been paid.
    /// </summary>
    public class Purchased
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
