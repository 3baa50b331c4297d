namespace App.Platform.IAP
{
    /// <summary>
    /// A product bought through the store.
    /// </summary>
    public class PurchasedProduct
    {
    }
}
