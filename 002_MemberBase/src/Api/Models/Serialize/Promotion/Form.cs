using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Promotion
{
    /// <summary>
    /// A promotion that a redeemed promo code granted.
    /// </summary>
    public class Form
    {
        [JsonProperty("code")]
        public string Code { get; set; }
    }
}
