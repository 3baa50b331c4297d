/*
 * Popup for topping up the member's first wallet. The constructor replaces the base grid: it lifts
 * out the overlay and content, then puts the overlay and a white bottom-anchored panel into one
 * grid inside a ScrollView. LoadPopupAsync fetches the wallets and keeps the first, and
 * OnPopupLoaded fills the labels from it. Typing enables confirm. OnConfirm checks for a minimum
 * of 30, fetches one top-up product and hands the purchase to PurchaseHelper, which closes the
 * popup with OK on success. _busyLayout.IsLoading marks the busy state around network work.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Popups;
using App.Platform.Ioc;
using App.Platform.Utils;
using Member.Base.Api.Controllers.Products;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Serialize.Order;
using Member.Base.Api.Models.Serialize.Products.Index;
using Member.Base.Api.Models.Serialize.Users.Wallets;
using Member.Base.Api.Models.Serialize.Wallet;
using Xamarin.Essentials;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.Wallet.Index;

namespace Member.Base.Popups
{
    /// <summary>
    /// Used to top up member
    /// </summary>
    public class TopUpPopup : BasePopup
    {
        private     Index                _wallet;
        
        private     Label                       _titleLabel;
        private     Label                       _subTitleLabel;
        private     ExtendedEntry               _amountEntry;
        private     Label                       _statusLabel;
        private     Label                       _notesLabel;
        private     LoadingStackLayout          _busyLayout;
        private     Label                       _currencyLabel;
        private     Button                      _confirmButton;

        public TopUpPopup() : base(true)
        {
            // Clear existing pop up styling
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();

            Grid detailLayout = new Grid();
            NavigableElementHelper.SetStyleClass(detailLayout, "DetailLayout");

            BoxView topLine = new BoxView();
            NavigableElementHelper.SetStyleClass(topLine, "TopLine");

            _titleLabel = new Label();
            NavigableElementHelper.SetStyleClass(_titleLabel, "TitleLabel");

            _currencyLabel = new Label();
            NavigableElementHelper.SetStyleClass(_currencyLabel, "CurrencyLabel");

            _subTitleLabel = new Label();
            NavigableElementHelper.SetStyleClass(_subTitleLabel, "SubTitleLabel");

            _amountEntry = new ExtendedEntry()
            {
                Placeholder = "Top up amount",
            };
            NavigableElementHelper.SetStyleClass(_amountEntry, "AmountEntry");

            _amountEntry.TextChanged += AmountEntryOnTextChanged;

            _statusLabel = new Label();
            NavigableElementHelper.SetStyleClass(_statusLabel, "StatusLabel");

            _notesLabel = new Label()
            {
                Text = "- Minimum top up is £30\n- All credit expires 6 months after your last top up",
            };
            NavigableElementHelper.SetStyleClass(_notesLabel, "NotesLabel");
            
            _confirmButton = new Button()
            {
                IsEnabled = false,
                Text = "CONFIRM",
            };
            _confirmButton.Clicked += OnConfirm;
            NavigableElementHelper.SetStyleClass(_confirmButton, "ConfirmButton");
            _busyLayout = new LoadingStackLayout();
            _busyLayout.Children.Add(_confirmButton);

            // Children.Add takes column then row: title in row 0, subtitle row 1, currency symbol
            // and entry side by side in row 2, status under the entry in row 3, notes in row 4.
            detailLayout.Children.Add(_titleLabel);
            detailLayout.Children.Add(_subTitleLabel, 0,1);
            detailLayout.Children.Add(_currencyLabel, 0,2);
            detailLayout.Children.Add(_amountEntry, 1,2);
            detailLayout.Children.Add(_statusLabel, 1,3);
            detailLayout.Children.Add(_notesLabel, 0,4);

            Grid.SetColumnSpan(_titleLabel, 3);
            Grid.SetColumnSpan(_subTitleLabel, 3);
            Grid.SetColumnSpan(_statusLabel, 2);
            Grid.SetColumnSpan(_notesLabel, 3);

            StackLayout popupStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.White,
                Children =
                {
                    topLine,
                    detailLayout,
                    _busyLayout
                }
            };
            
            // The overlay and the panel share one grid cell; the panel comes second so it draws on
            // top, and EndAndExpand pushes it to the bottom.
            Children.Remove(_overlayView);
            Children.Remove(Content);

            Grid overlayGrid = new Grid()
            {
                Children =
                {
                    _overlayView,
                    popupStackLayout
                }
            };
                        
            Children.Add(new ScrollView()
            {
                Content =  overlayGrid
            });
        }

        protected override async Task LoadPopupAsync()
        {
            _busyLayout.IsLoading = true;
            // If the request fails, _wallet keeps its earlier value, and OnPopupLoaded leaves the
            // labels unset while it is null.
            Member.Base.Api.Models.Serialize.Users.Wallets.Response response = await new WalletsController().IndexAsync();

            if (response.IsSuccessStatusCode == true)
            {
                _wallet = response.Wallets.FirstOrDefault();
            }

            _busyLayout.IsLoading = false;
        }

        protected override void OnPopupLoaded()
        {
            if (_wallet != null)
            {
                _titleLabel.Text = "TOP UP YOUR " + _wallet.Name;
                _subTitleLabel.Text = "Your current balance is " + _wallet.WalletBalance.PrettyPrice;
                _currencyLabel.Text = MoneyHelper.GetCurrencySymbol(_wallet.WalletBalance.CurrencyCode);
            }
        }

        private async void OnConfirm(object sender, EventArgs e)
        {
            // A failed parse leaves amount at 0, so text like "12.50" or "abc" gives "Amount below
            // minimum", while "45" passes.
            int.TryParse(_amountEntry.Text, out int amount);

            string statusText = string.Empty;

            if (amount >= 30)
            {
                _busyLayout.IsLoading = true;

                // Asks for a single product; the first one returned is used as the top-up product.
                Request topupProductRequest = new Request()
                {
                    Limit = new Limit()
                    {
                        Count = 1
                    } 
                };

                Api.Models.Serialize.TopupProduct.Index topupProduct = (await new ProductsController().IndexAsync(topupProductRequest)).TopupProducts.FirstOrDefault();

                if (topupProduct != null)
                {
                    PurchaseHelper helper = Resolver.Resolve<PurchaseHelper>();

                    // Set before the purchase starts, so a successful order closes the popup with
                    // OK.
                    helper.SuccessCallback = async (Purchased order) =>
                    {
                        await Close(PopupResult.OK);
                    };
                    
                    await helper.PurchaseTopupProduct(topupProduct, amount);
                    
                }
                else
                {
                    statusText = "Server Error";
                }
            }
            else
            {
                statusText = "Amount below minimum";
            }

            // On the purchase path statusText stays empty, so any earlier message is cleared. The
            // busy state ends on every path.
            _statusLabel.Text = statusText;
            _busyLayout.IsLoading = false;
        }

        /// <summary>
        /// Any non-blank text enables confirm; the numeric and minimum checks happen only in
        /// OnConfirm. Each edit also clears the previous status message.
        /// </summary>
        private void AmountEntryOnTextChanged(object sender, TextChangedEventArgs e)
        {
            _confirmButton.IsEnabled = !string.IsNullOrWhiteSpace(e.NewTextValue);
            _statusLabel.Text = string.Empty;
        }
    }
}
