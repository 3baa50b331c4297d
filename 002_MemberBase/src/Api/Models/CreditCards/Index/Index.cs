/*
 * Sends a user id, a card token and a payment provider, and gets back one credit card in its Index
 * shape plus any errors.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.CreditCard;
using Newtonsoft.Json;
using System;

namespace Member.Base.Api.Models.CreditCards.Index
{
    public class Request : RequestMessage
    {
        [JsonProperty("user_id")]
        public long UserId { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("provider")]
        public PaymentProvider Provider { get; set; }
    }

    public class Response : ResponseMessage
    {
        [JsonProperty("credit_card")]
        public Member.Base.Api.Models.Serialize.CreditCard.Index CreditCard { get; set; }

        /// <summary>
        /// Errors is an array here, whereas the update call uses a List; both read the same JSON
        /// array form.
        /// </summary>
        [JsonProperty("errors")]
        public Brasalia.Core.Api.Models.Serialize.Error.Index[] Errors { get; set; }
    }
}
