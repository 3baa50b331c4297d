using System.Collections.Generic;

namespace Member.Base.Pages.Shop
{
    /// <summary>
    /// The shop basket: the products the member has picked, each with its quantity.
    /// </summary>
    public class ShopIntent
    {
        public List<Api.Models.Serialize.ContentProviderProduct.Index> Goods { get; } = new List<Api.Models.Serialize.ContentProviderProduct.Index>();
    }
}
