/*
 * Declares in-app purchase operations: the purchased product list, a purchase reporting through
 * success and failure callbacks, an async restore, and product-id updates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace App.Platform.IAP
{
    public interface IIAPManager
    {
        IList<PurchasedProduct> PurchasedProducts { get; }
        void PurchaseProduct(string productId, Action<IIAPTransaction> success, Action<IIAPTransaction> failure);
        Task<List<PurchasedProduct>> RestorePurchases();
        Task<bool> OnProductsUpdated(List<string> pids);
    }
}
