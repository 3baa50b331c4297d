namespace Member.Base.Pages.Shop
{
    /// <summary>
    /// Base of the shop's pages. They share one basket, ShopIntent, for the whole app.
    /// </summary>
    public class BaseShopPage
    {
        public static ShopIntent ShopIntent { get; } = new ShopIntent();
    }
}
