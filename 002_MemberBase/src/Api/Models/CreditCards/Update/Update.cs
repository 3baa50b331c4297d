/*
 * Updates a user's card from a token nested under a "stripe" block, returning the card in its
 * Index shape and a list of errors.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.CreditCard;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.CreditCards.Update
{
    public class Request : RequestMessage
    {
        [JsonProperty("stripe")]
        public StripeHash Stripe { get; set; }

        public class StripeHash
        {
            /// <summary>
            /// Token and UserId sit inside the stripe object rather than at the top level as in the
            /// Index request; UserId sends 0 if unset.
            /// </summary>
            [JsonProperty("token")]
            public string Token { get; set; }

            [JsonProperty("user_id")]
            public long UserId { get; set; }
        }

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("credit_card")]
        public Member.Base.Api.Models.Serialize.CreditCard.Index CreditCard { get; set; }

        [JsonProperty("errors")]
        public List<Brasalia.Core.Api.Models.Serialize.Error.Index> Errors { get; set; }
    }
}
