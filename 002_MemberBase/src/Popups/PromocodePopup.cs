/*
 * Shows a bottom sheet for buying a product, with its name and price, a payment note, a promo code
 * entry with an apply button, and a confirm button that closes with OK. Applying sends the code
 * together with Purchases to PromocodesController. On success the discount becomes MoneyOff and
 * the price label shows the reduced price; on failure an error appears and the entry is
 * re-enabled. The constructor lifts the base popup's overlay out of its grid and places it,
 * together with the sheet, in a new grid inside a ScrollView.
 */
using System;
using System.Collections.Generic;
using App.Platform.Api.Fields;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Popups;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Serialize.Purchase;
using Member.Base.Api.Models.Serialize.ServicePackage;
using Member.Base.Api.Models.Serialize.Users.Promocodes.Apply;
using Discount = Member.Base.Api.Models.Serialize.Discount.Show;
using Xamarin.Forms;
using StatusCode = Brasalia.Core.Api.StatusCode;

namespace Member.Base.Popups
{
  public class PromocodePopup : BasePopup
  {
    private Label            _subTitleLabel;
    private ExtendedEntry    _promocodeEntry;
    private Label            _statusLabel;
    private Button           _applyButton;
    private LoadingStackLayout _applyLoadingLayout;
    private Label _priceLabel;

    public string                PromocodeText   => _promocodeEntry.Text;
    public string                PaidByText   { set => _subTitleLabel.Text = value; }
    /// <summary>
    /// Stays null until an accepted promo code yields a percentage or fixed discount.
    /// </summary>
    public Money                 MoneyOff {get; private set; }
    
    private Show _product;
    
    /// <summary>
    /// Sent as-is with the apply request, so it must be set before the user taps apply.
    /// </summary>
    public List<Form> Purchases { get; set; }

    public PromocodePopup(Show product) : base(true)
    {
      _product = product;

      // CustomPrice takes precedence, and when both prices are null the label reads "FREE".
      var price = _product.CustomPrice ?? _product.Price;
      var prettyPrice = price != null ? price.PrettyPrice : "FREE";

      ColumnDefinitions.Clear();
      RowDefinitions.Clear();

      var detailLayout = new Grid();
      detailLayout.SetStyleClass("DetailLayout");

      var topLine = new BoxView();
      topLine.SetStyleClass("TopLine");

      var titleLabel = new Label {Text = _product.Name};
      titleLabel.SetStyleClass("TitleLabel");
      
      _priceLabel = new Label { Text = prettyPrice };
      _priceLabel.SetStyleClass("PriceLabel");
            
      _subTitleLabel = new Label { Text  = "Paid by stored card" };
      _subTitleLabel.SetStyleClass("SubTitleLabel");
      
      _promocodeEntry = new ExtendedEntry
      {
        Placeholder = "Got a promo code?"
      };
      _promocodeEntry.SetStyleClass("PromocodeEntry");
      _promocodeEntry.TextChanged += CodeEntryOnTextChanged;

      _applyButton = new Button { Text = "APPLY", Command = new Command(EnterPromocode) };
      _applyButton.SetStyleClass("ApplyButton");
      _applyLoadingLayout = new LoadingStackLayout();
      _applyLoadingLayout.Children.Add(_applyButton);

      _statusLabel = new Label();
      _statusLabel.SetStyleClass("StatusLabel");

      var confirmButton = new Button { Text = "CONFIRM", Command = new Command(() => { Close(PopupResult.OK); }) };
      confirmButton.SetStyleClass("ConfirmButton");

      detailLayout.Children.Add(titleLabel);
      detailLayout.Children.Add(_priceLabel, 1, 0);
      detailLayout.Children.Add(_subTitleLabel, 0, 1);
      detailLayout.Children.Add(_promocodeEntry, 0, 2);
      detailLayout.Children.Add(_applyLoadingLayout, 1, 2);
      detailLayout.Children.Add(_statusLabel, 0, 3);

      // Added after the overlay in the same grid cell, so the sheet draws over it, while
      // EndAndExpand pins it to the bottom.
      var sl = new StackLayout
      {
        Orientation     = StackOrientation.Vertical,
        BackgroundColor = Color.White,
        VerticalOptions = LayoutOptions.EndAndExpand,
        Children        = { topLine, detailLayout, confirmButton } 
      };

      // Detaches the overlay and Content from the base grid; the overlay goes into the new grid
      // and the sheet takes Content's place.
      Children.Remove(_overlayView);
      Children.Remove(Content);

      var layout = new Grid
      {
        Children =
        {
          _overlayView,
          sl,
        }
      };

      Children.Add(new ScrollView
      {
        Content = layout
      });
    }

    protected override void OnSizeAllocated(double width, double height)
    {
      base.OnSizeAllocated(width, height);

      if (width > 0 && height > 0)
      {
        // Matches the overlay's height to Content's height whenever a non-zero size is allocated.
        _overlayView.HeightRequest = Content.Height;
      }
    }

    private async void EnterPromocode()
    {
      string code = _promocodeEntry.Text;

      // The IsEnabled check blocks a second request while one is running. It also blocks one after
      // a code has been accepted, because the entry stays disabled on success.
      if (!string.IsNullOrEmpty(_promocodeEntry.Text) && _promocodeEntry.IsEnabled)
      {
        _applyLoadingLayout.IsLoading = true;
        _promocodeEntry.IsEnabled = false;

        var controller = new PromocodesController();
        var resp = await controller.ApplyAsync(new Request
        {
          Promocode = code,
          Purchases = Purchases
        });

        // Success needs both a Completed status and a discount with an Id; anything else is
        // reported as invalid or expired.
        if (resp.StatusCode == StatusCode.Completed && resp.Discount.Id.HasValue)
        {
          UpdateDiscount(resp.Discount);
          _statusLabel.Text = "Promo code applied!";
          _statusLabel.DeleteStyleClass("StatusLabelError");
        }
        else
        {
          _statusLabel.Text = "Promo code invalid or has expired";
          _statusLabel.AddStyleClass("StatusLabelError");
          _promocodeEntry.IsEnabled = true;
        }

        _applyLoadingLayout.IsLoading = false;
      }
    }

    private void UpdateDiscount(Discount discount)
    {
      // Resetting first means a discount with neither field set leaves MoneyOff null and the price
      // label unchanged.
      MoneyOff = null;

      if (_product != null && _product.Price != null && discount != null)
      {
        if (discount.PercentageOff != null)
        {
          // Takes the percentage of the product's Price, e.g. Price 40 with 25 percent off gives
          // (40 / 100) * 25 = 10.
          MoneyOff = new Money
          {
            Amount       = (_product.Price.Amount / 100) * (discount.PercentageOff ?? 0),
            CurrencyCode = _product.Price.CurrencyCode
          };
        }

        // Checked after the percentage, so when both fields are set the fixed AmountOff replaces
        // the percentage result.
        if (discount.AmountOff != null)
        {
          MoneyOff = new Money
          {
            Amount       = discount.AmountOff ?? 0,
            CurrencyCode = _product.Price.CurrencyCode
          };
        }

        if (MoneyOff != null)
        {
          // Subtracts the discount from Price, e.g. 40 minus 10 shows the pretty form of 30.
          _priceLabel.Text = (_product.Price - MoneyOff).PrettyPrice;
        }
      }
    }

    private void CodeEntryOnTextChanged(object sender, TextChangedEventArgs e)
    {
      // Apply is enabled only while the entry holds text, and any edit clears the previous success
      // or error message.
      _applyButton.IsEnabled = e.NewTextValue.Length > 0;
      _statusLabel.Text = string.Empty;
    }
  }
}
