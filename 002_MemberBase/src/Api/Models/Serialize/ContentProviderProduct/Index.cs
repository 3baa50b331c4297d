/*
 * Describes a shop product from JSON and also serves as a bindable line in the shop's goods.
 * Changes to quantity and edit mode raise notifications, and TotalPrice prices the chosen
 * quantity. Setting the quantity to zero or below removes the product from the shared
 * BaseShopPage.ShopIntent.Goods collection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using App.Platform.Api.Fields;
using Member.Base.Pages.Shop;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.ContentProviderProduct
{
    public class Index : INotifyPropertyChanged
    {
        private bool _isEditMode;
        /// <summary>
        /// Starts at 1, so a newly read product counts as one unit.
        /// </summary>
        private int _quantity = 1;

        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("description")] public string Description { get; set; }
        [JsonProperty("summary")] public string Summary { get; set; }

        [JsonProperty("product_type")] public string ProductType { get; set; }
        [JsonProperty("price")] public Money Price { get; set; }
        [JsonProperty("tax")] public Money Tax { get; set; }
        [JsonProperty("shipping_fee")] public Money ShippingFee { get; set; }

        [JsonProperty("logo_url")] public string LogoUrl { get; set; }
        [JsonProperty("logo_urls")] public List<string> LogoUrls { get; set; }
        [JsonProperty("starred")] public bool Starred { get; set; }

        [JsonProperty("apple_iap_id")]
        public string AppleIapId { get; set; }

        [JsonProperty("google_iap_id")]
        public string GoogleIapId { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [SQLite.Ignore]
        public string TotalPrice
        {
            // Builds a new Money whose Amount is Price.Amount times Quantity, in Price's currency,
            // and returns its PrettyPrice text, e.g. an Amount of 250 with Quantity 3 gives 750.
            get
            {
                return new Money()
                {
                    Amount = Price.Amount * Quantity,
                    CurrencyCode = Price.CurrencyCode
                }.PrettyPrice;
            }
        }

        [SQLite.Ignore]
        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEditMode)));
            }
        }

        [SQLite.Ignore]
        public int Quantity
        {
            get => _quantity;
            set
            {
                // The new value is stored before the removal check, so a removed product keeps its
                // zero or negative quantity; listeners are notified only after the removal.
                _quantity = value;
                if (value <= 0)
                {
                    BaseShopPage.ShopIntent.Goods.Remove(this);
                }

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Quantity)));
            }
        }
    }
}
