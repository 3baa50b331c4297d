/*
 * Promocode redemption messages: the request nests the code inside a "promo" object, and the
 * response returns the promotion under the same "promo" key.
 */
using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Users.Promocodes.Redeem
{
    public class Promo
    {
        [JsonProperty("code")]
        public String Code { get; set; }
    }

    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("promo")]
        public Promo Promo { get; set; }
    }

    public class Response : Brasalia.Core.Api.ResponseMessage
    {        
        [JsonProperty("promo")]
        public Promotion.Form Promo { get; set; }
    }
}
