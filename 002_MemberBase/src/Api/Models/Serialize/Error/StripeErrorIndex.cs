/*
 * JSON model for an error payload: it extends the shared error index with an "options" object
 * carrying three Stripe-related strings, the client secret, a URL and a payment intent token.
 */
using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Error
{
    public class StripeErrorIndex : Brasalia.Core.Api.Models.Serialize.Error.Index
    {
        [JsonProperty("options")]
        public OptionsHash Options { get; set; }

            public class OptionsHash
            {

                [JsonProperty("client_secret")]
                public string ClientSecret { get; set; }

                [JsonProperty("stripe_url")]
                public string StripeUrl { get; set; }

                [JsonProperty("payment_intent_token")]
                public string PaymentIntentToken { get; set; }

            }
            
    }
}
