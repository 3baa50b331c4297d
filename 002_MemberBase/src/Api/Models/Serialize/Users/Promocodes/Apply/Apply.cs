/*
 * Request and response models for applying a promocode. The request sends the purchase forms and
 * the code. The response returns the resulting discount and, under apply_to_ids, the integer ids
 * it applies to.
 */
using Member.Base.Api.Models.Serialize.Discount;
using Member.Base.Api.Models.Serialize.Purchase;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Serialize.Users.Promocodes.Apply
{
    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("purchases")]
        public List<Purchase.Form> Purchases { get; set; }

        [JsonProperty("promocode")]
        public string Promocode { get; set; }
    }

    public class Response : Brasalia.Core.Api.ResponseMessage
    {
        [JsonProperty("discount")]
        public Discount.Show Discount { get; set; }
        
        [JsonProperty("apply_to_ids")]
        public int[] ApplyToIds { get; set; }
    }
}
