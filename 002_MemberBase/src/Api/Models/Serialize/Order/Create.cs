using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Order
{
    /// <summary>
    /// An order as sent to be created or updated and as echoed back.
    /// </summary>
    public class Create
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
