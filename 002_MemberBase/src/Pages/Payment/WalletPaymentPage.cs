/*
 * Pays for an order from the user's wallet balance. SetupControls creates the labels and the Buy
 * button, and SetupLayout arranges them in a two-column Grid. A default loading view shows until
 * LoadPageAsync has filled in the values, and then the grid is swapped in. LoadPageAsync reads the
 * first wallet and the intent's product to show balance, expiry, price and the balance left after
 * purchase. BuyProduct checks out the intent's order against the wallet and reports the result in
 * an alert.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Forms;
using App.Platform.Api;
using App.Platform.Api.Fields;
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Providers;
using Member.Base.Api.Controllers.Shop.Payments;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Serialize.Shop.Payments.Wallet.Checkout;

namespace Member.Base.Pages.Payment
{
	[Provides(typeof(WalletPaymentPage))]
	public class WalletPaymentPage : PaymentPage
    {
        /// <summary>
        /// Built in SetupLayout but made the page content only in SetupLoadedLayout.
        /// </summary>
        Grid _pageLayout;
        Label _walletBalanceLabel;
        Label _walletBalanceValueLabel;
        Label _validUntilLabel;
        Label _validUntilValueLabel;
        Label _packageNameLabel;
        Label _packageNameValueLabel;
        Label _balanceRemainingLabel;
        Label _balanceRemainingValueLabel;
        Label _hintLabel;
        Button _buyButton;
        LoadingStackLayout _buyButtonLayout;

        protected override void SetupControls()
        {
            base.SetupControls();

            _walletBalanceLabel = new Label
            {
                Text = Localization.WalletPaymentPage.WalletBalance,
            };
            _walletBalanceLabel.SetStyleClass("WalletBalanceLabel");

            _walletBalanceValueLabel = new Label();
            _walletBalanceValueLabel.SetStyleClass("WalletBalanceValueLabel");
            _walletBalanceValueLabel.AddStyleClass("RightLabel");

            _validUntilLabel = new Label
            {
                Text = Localization.WalletPaymentPage.ValidUntil
            };
            _validUntilLabel.SetStyleClass("ValidUntilLabel");
            _validUntilLabel.AddStyleClass("LeftLabel");

            _validUntilValueLabel = new Label();
            _validUntilValueLabel.SetStyleClass("ValidUntilValueLabel");
            _validUntilValueLabel.AddStyleClass("RightLabel");

            _packageNameLabel = new Label();
            _packageNameLabel.SetStyleClass("PackageNameLabel");
            _packageNameLabel.AddStyleClass("LeftLabel");

            _packageNameValueLabel = new Label();
            _packageNameValueLabel.SetStyleClass("PackageNameValueLabel");
            _packageNameValueLabel.AddStyleClass("RightLabel");

            _balanceRemainingLabel = new Label
            {
                Text = Localization.WalletPaymentPage.BalanceRemaining
            };
            _balanceRemainingLabel.SetStyleClass("BalanceRemainingLabel");
            _balanceRemainingLabel.AddStyleClass("LeftLabel");

            _balanceRemainingValueLabel = new Label();
            _balanceRemainingValueLabel.SetStyleClass("BalanceRemainingValueLabel");
            _balanceRemainingValueLabel.AddStyleClass("RightLabel");

            _hintLabel = new Label
            {
                Text = Localization.WalletPaymentPage.Description
            };
            _hintLabel.SetStyleClass("HintLabel");

            _buyButton = new Button
            {
                Text = Localization.CreditCardPage.BuyButtonText,
                Command = new Command(BuyProduct),
            };
            _buyButton.SetStyleClass("BuyButton");

            // Wraps the button so it can show a loading state while checkout runs.
            _buyButtonLayout = new LoadingStackLayout
            {
                Children =
                {
                    _buyButton
                }
            };
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            // Rows 0–1 hold balance and expiry over a gray box, with a price box behind the
            // balance value. Rows 2–3 hold the product price and the remaining balance, with a
            // gray box behind row 2. Row 4 holds the hint and row 5 the button.
            _pageLayout = new Grid();
            _pageLayout.SetStyleClass("PageLayout");

            var priceBoxView = new BoxView();
            priceBoxView.SetStyleClass("PriceBox");
            var walletBalanceBoxView = new BoxView();
            walletBalanceBoxView.SetStyleClass("GrayBox");
            var packageNameBoxView = new BoxView();
            packageNameBoxView.SetStyleClass("GrayBox");

            // Boxes are added before the labels in the same cells so the labels draw on top of
            // them.
            _pageLayout.Children.Add(walletBalanceBoxView, 0, 0);
            _pageLayout.Children.Add(priceBoxView, 1, 0);

            _pageLayout.Children.Add(_walletBalanceLabel, 0, 0);
            _pageLayout.Children.Add(_walletBalanceValueLabel, 1, 0);
            _pageLayout.Children.Add(_validUntilLabel, 0, 1);
            _pageLayout.Children.Add(_validUntilValueLabel, 1, 1);

            _pageLayout.Children.Add(packageNameBoxView, 0, 2);
            _pageLayout.Children.Add(_packageNameLabel, 0, 2);
            _pageLayout.Children.Add(_packageNameValueLabel, 1, 2);
            _pageLayout.Children.Add(_balanceRemainingLabel, 0, 3);
            _pageLayout.Children.Add(_balanceRemainingValueLabel, 1, 3);

            _pageLayout.Children.Add(_hintLabel, 0, 4);

            _pageLayout.Children.Add(_buyButtonLayout, 0, 5);

            // The wallet box spans both columns and rows 0–1; the other spanned views cover both
            // columns of their own row.
            Grid.SetColumnSpan(walletBalanceBoxView, 2);
            Grid.SetRowSpan(walletBalanceBoxView, 2);
            Grid.SetColumnSpan(packageNameBoxView, 2);
            Grid.SetColumnSpan(_hintLabel, 2);
            Grid.SetColumnSpan(_buyButtonLayout, 2);
        }

        protected override void SetupLoadingLayout()
        {
            DefaultLoadingLayout();
        }

        protected override void SetupLoadedLayout()
        {
            Content = _pageLayout;
        }

        protected override async Task LoadPageAsync()
        {
            var walletsController = new WalletsController();

            var response = await walletsController.IndexAsync();

            // Only the first wallet returned is used.
            var wallet = response.Wallets.FirstOrDefault();

            _walletBalanceValueLabel.Text = wallet.WalletBalance.PrettyPrice;
            // A missing expiry date leaves the label text null, so it shows empty.
            _validUntilValueLabel.Text = wallet.ExpiresAt?.ToString("dd/MM/yyyy");
            _packageNameLabel.Text = Intent.Product.Name;

            // A free product costs zero in the wallet's currency, so the remaining balance equals
            // the full balance.
            var price = new Money
            {
                CurrencyCode = wallet.WalletBalance.CurrencyCode
            };

            if (!Intent.Product.IsFree)
            {
                // A custom price takes precedence over the list price.
                price = Intent.Product.CustomPrice ?? Intent.Product.Price;
            }

            Money balanceRemaining = wallet.WalletBalance - price; ;
            String productPrice = price.PrettyPrice;

            // With a discount the price label joins the two PrettyPrice texts with " - ". For
            // example, balance 50, price 30 and MoneyOff 5 show "30 - 5" and a remaining balance
            // of 50 - (30 - 5) = 25.
            if (Intent.MoneyOff != null)
            {
                productPrice = price.PrettyPrice + " - " + Intent.MoneyOff.PrettyPrice;
                balanceRemaining = wallet.WalletBalance - (price - Intent.MoneyOff);
            }

            _packageNameValueLabel.Text = productPrice;
            _balanceRemainingValueLabel.Text = balanceRemaining.PrettyPrice;
        }

        /// <summary>
        /// Declared async void as the button's command. The finally block clears the loading state
        /// on success, failure and exception alike.
        /// </summary>
        async void BuyProduct()
        {
            try
            {
                _buyButtonLayout.IsLoading = true;

                var controller = new WalletController();

                var response = await controller.CheckoutAsync(new Request
                {
                    Wallet = new Api.Models.Serialize.Shop.Payments.Wallet.Checkout.Wallet
                    {
                        OrderId = Intent.PaymentIntent.OrderId,
                    }
                });

                // On success the alert is awaited before OnSuccess receives the order. On failure
                // the server errors are serialized to JSON for the log, and the user sees a
                // generic failure alert.
                if (response.IsSuccessStatusCode)
                {
                    await DisplayAlert(Localization.CreditCardPage.CheckoutSuccessfullAlertTitle, Localization.CreditCardPage.CheckoutSuccessfullAlertText, Localization.WalletPaymentPage.FailedToPurchaseAlert.ConfirmButton);
                    Intent.OnSuccess?.Invoke(response.Order);
                }
                else
                {
                    String serializedErrors = JsonConvert.SerializeObject(response.Errors);
                    Resolver.Resolve<ILoggingServiceProvider>().Error("Payment::Wallet::BuyProduct", null, serializedErrors);
                    await DisplayAlert(Localization.WalletPaymentPage.FailedToPurchaseAlert.Title, Localization.WalletPaymentPage.FailedToPurchaseAlert.Text, Localization.WalletPaymentPage.FailedToPurchaseAlert.ConfirmButton);
                }


            }
            catch (Exception)
            {
                // An exception from the call shows the same failure alert but is not logged.
                await DisplayAlert(Localization.WalletPaymentPage.FailedToPurchaseAlert.Title, Localization.WalletPaymentPage.FailedToPurchaseAlert.Text, Localization.WalletPaymentPage.FailedToPurchaseAlert.ConfirmButton);
            } finally
            {
                _buyButtonLayout.IsLoading = false;
            }


        }
	}
}
