using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.CreditCard
{
    /// <summary>
    /// The member's stored card; Title names it and ends with the card's last digits.
    /// </summary>
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
    }
}
