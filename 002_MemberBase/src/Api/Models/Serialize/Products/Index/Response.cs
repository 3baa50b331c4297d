/*
 * Answer to the top-up product list request, carrying the matching products as listed.
 */
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Products.Index
{
    public class Response : ResponseMessage
    {
        [JsonProperty("topup_products")]
        public List<TopupProduct.Index> TopupProducts { get; set; }
    }
}
