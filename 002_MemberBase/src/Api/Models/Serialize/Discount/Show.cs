using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Discount
{
    /// <summary>
    /// A promo code's discount: a percentage off the price, a fixed amount off, or both. Id is
    /// null when no discount applies.
    /// </summary>
    public class Show
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("percentage_off")]
        public long? PercentageOff { get; set; }

        /// <summary>
        /// In the minor unit of the price's currency, like Money.Amount.
        /// </summary>
        [JsonProperty("amount_off")]
        public long? AmountOff { get; set; }
    }
}
