using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.PaymentTransaction
{
    /// <summary>
    /// One money payment of the member's history; ReceiptUrl is null when there is no receipt.
    /// </summary>
    public class Money
    {
        [JsonProperty("product_name")]
        public string ProductName { get; set; }

        [JsonProperty("quantity")]
        public long Quantity { get; set; }

        [JsonProperty("total")]
        public App.Platform.Api.Fields.Money Total { get; set; }

        [JsonProperty("paid_at")]
        public DateTime? PaidAt { get; set; }

        [JsonProperty("payee")]
        public string Payee { get; set; }

        [JsonProperty("receipt_url")]
        public string ReceiptUrl { get; set; }
    }
}
