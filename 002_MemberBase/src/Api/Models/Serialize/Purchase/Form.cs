/*
 * Data-only model; nothing here checks the values, so a zero quantity or an unknown id is sent as
 * given.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Purchase
{
    /// <summary>
    /// One line of a purchase: which product, of which kind, how many.
    /// </summary>
    public class Form
    {
        /// <summary>
        /// The EnumMember values are the strings used when the enum is written as text; None is the
        /// zero value and so the default of ProductType.
        /// </summary>
        public enum ProductTypeEnum
        {
            [EnumMember(Value = "none")] None,
            [EnumMember(Value = "ServicePackage")] ServicePackage,
            [EnumMember(Value = "ContentProviderProduct")] ContentProviderProduct,
            [EnumMember(Value = "TopupProduct")] TopupProduct
        }

        [JsonProperty("product_type")]
        public ProductTypeEnum ProductType { get; set; }

        [JsonProperty("product_id")]
        public long ProductId { get; set; }

        [JsonProperty("quantity")]
        public long Quantity { get; set; }
    }
}
