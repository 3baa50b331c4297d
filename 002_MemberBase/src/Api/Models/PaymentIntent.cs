/*
 * JSON shapes for a payment intent reply: an order id, a redirect URL, a flow, and a list of
 * payment layouts. Each layout has its own redirect URL, flow, provider, validity flag and tos
 * string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Member.Base.Api.Models
{
    public class PaymentIntent
    {
        [JsonProperty("redirect_url")] public string RedirectUrl { get; set; }
        [JsonProperty("flow")] public PaymentFlow Flow { get; set; }
        [JsonProperty("order_id")] public long OrderId { get; set; }

        [JsonProperty("payment_layouts")] public List<PaymentLayout> PaymentLayouts { get; set; }
    }

    public class PaymentLayout
    {
        [JsonProperty("redirect_url")] public string RedirectUrl { get; set; }
        [JsonProperty("flow")] public PaymentFlow Flow { get; set; }
        [JsonProperty("valid")] public bool Valid { get; set; }
        [JsonProperty("tos")] public string Tos { get; set; }

        [JsonProperty("payment_provider")] public PaymentProvider PaymentProvider { get; set; }
    }
}
