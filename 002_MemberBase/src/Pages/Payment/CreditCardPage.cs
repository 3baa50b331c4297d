/*
 * Runs the credit-card step of a checkout. Each time the page appears, it fetches the user's
 * profile. If a card is stored, the page shows it and keeps the edit-card toolbar button;
 * otherwise the CreditCardView entries are used for a new card. Buying either turns the entered
 * card into a payment-method token through IStripe or sends the stored card's id, then calls the
 * Stripe checkout endpoint. A requires-action error opens a web view for 3D Secure and confirms
 * the payment once that flow completes. CreditCard, set in OnAppearing, decides which path
 * BuyProduct takes.
 */
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using App.Platform.Providers;
using App.Platform.Services.PaymentsService;
using Member.Base.Api.Controllers.Shop.Payments;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Serialize.CreditCard;
using Member.Base.Api.Models.Serialize.Order;
using Member.Base.Commands;
using Member.Base.Views;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Member.Base.Pages.Payment
{
    [Provides(typeof(CreditCardPage))]
	public class CreditCardPage : PaymentPage
    {
        /// <summary>
        /// Lets OnAppearing call IOSDisablePageGestureRecognizer only on the first appearance of
        /// this page instance.
        /// </summary>
        private bool _isInited = false;

        public Label DescriptionLabel { get; set; }
        public Button BuyButton { get; set; }
        public LoadingStackLayout BuyButtonLayout { get; set; }
        public CreditCardView CreditCardView { get; set; }
        public Button EditStoredCardButton { get; set; }

        public StackLayout StackContent { get; set; }

        /// <summary>
        /// Holds the stored card from the last profile load. Null means no card is stored, and
        /// BuyProduct then reads and tokenizes the entered card fields instead of sending a card
        /// id.
        /// </summary>
        public Api.Models.Serialize.CreditCard.Index CreditCard { get; set; }

        /// <summary>
        /// Adds an edit-card button as the first toolbar element. After the user confirms the
        /// alert, EditCreditCardPage is pushed with this page's PaymentIntent and OnSuccess, so a
        /// payment finished there reports to the same caller.
        /// </summary>
        protected override void SetupToolbar()
        {
            base.SetupToolbar();

            EditStoredCardButton = new Button
            {
                IsVisible = true,
                StyleClass = new string[] { "ToolbarLayoutEditCardButton" },
                ClassId = "EditCardButton",
                Command = new Command(async () => {
                    var success = await DisplayAlert(null, Localization.CreditCardPage.EditCardMessage, Localization.CreditCardPage.EditCardYes, Localization.CreditCardPage.EditCardNo);

                    if (success)
                    {
                        new PushNavigationCommand<EditCreditCardPage>(Navigation, (page) =>
                        {
                            page.PaymentIntent = Intent.PaymentIntent;
                            page.OnSuccess = Intent.OnSuccess;
                        }).Execute(null);
                    }
                })
            };

            ToolbarElements.Insert(0, EditStoredCardButton);
        }

		protected override void SetupControls()
		{
            DescriptionLabel = new Label
            {
                StyleClass = new string[] { "ScrollViewStackLayoutLabelDescription" },
                ClassId = "Description",
                Text = Localization.CreditCardPage.Description
            };

            BuyButton = new Button
            {
                StyleClass = new string[] { "ScrollViewButtonBuy" },
                Text = Localization.CreditCardPage.BuyButtonText,
                ClassId = "Buy"
            };

            // The command wraps an async void method and does not await it, so the command returns
            // before the purchase finishes.
            BuyButton.Command = new Command(() => BuyProductWithProgressIndicator());

            BuyButtonLayout = new LoadingStackLayout()
            {
                ClassId = "BuyLayout",
                Children =
                {
                    BuyButton
                }
            };

            // When the card data has been entered, this scrolls to the end of StackContent so the
            // buy button comes into view. The cast relies on Content being the ScrollView built in
            // SetupLayout.
            CreditCardView = new CreditCardView()
            {
                CardInfoFilled = () => (Content as ScrollView).ScrollToAsync(StackContent, ScrollToPosition.End, true)
            };
        }

		/// <summary>
		/// Uses the controls created in SetupControls, so they must already exist. The description
		/// goes on top, the card view sits in its own styled stack, and the buy button layout comes
		/// last, all inside a ScrollView.
		/// </summary>
		protected override void SetupLayout()
		{
            StackContent = new StackLayout
            {
                StyleClass = new[] { "ScrollViewStackLayout" },
                Children =
                {
                    DescriptionLabel,
                    new StackLayout
                    {
                        StyleClass = new[] { "ScrollViewStackLayoutStackLayout" },
                        Children =
                        {
                            CreditCardView
                        }
                    },
                    BuyButtonLayout
                }
            };

            Content = new ScrollView
            {
                Content = StackContent
            };
        }

        /// <summary>
        /// The buy button stays in the loading state until the profile request returns, and both
        /// the success and failure branches release it. The profile is fetched on every appearance,
        /// so coming back from another page reloads the stored card.
        /// </summary>
        protected async override void OnAppearing()
        {
            BuyButtonLayout.IsLoading = true;

            base.OnAppearing();

            if (!_isInited)
            {
                IOSDisablePageGestureRecognizer?.Invoke();
            }

            _isInited = true;

            var profileResponse = await new ProfileController().ShowAsync();

            if (profileResponse.IsSuccessStatusCode)
            {
                BuyButtonLayout.IsLoading = false;

                CreditCard = profileResponse.User?.CreditCard;

                if (CreditCard == null)
                {
                    EditStoredCardButton.IsVisible = false;
                }

                if (CreditCard != null)
                {
                    // Passes the last space-separated word of the card title. For example, "Card
                    // ending 4242" gives "4242", and a null title gives an empty string.
                    CreditCardView.ShowSavedCreditCard(CreditCard.Title?.Split(' ').LastOrDefault() ?? string.Empty);
                }

                // Runs only when the profile request succeeded.
                CreditCardView.InitBillingEntriesSubscriptions();
            }
            else
            {
                BuyButtonLayout.IsLoading = false;
            }
        }

        /// <summary>
        /// Turns loading on around BuyProduct and off again afterwards. BuyProduct catches its own
        /// exceptions, so this reset also follows its early returns and errors.
        /// </summary>
        protected async void BuyProductWithProgressIndicator()
        {
            IOSHideKeyboard?.Invoke();

            BuyButtonLayout.IsLoading = true;

            await BuyProduct();

            BuyButtonLayout.IsLoading = false;
        }

        protected async Task BuyProduct()
        {
            try
            {
                string token = null;

                if (CreditCard == null)
                {
                    // Joins the four number entries into one string; for example, four groups of
                    // "4242" give a 16-digit number.
                    var card = CreditCardView.CardNumberEntry1.Text + CreditCardView.CardNumberEntry2.Text + CreditCardView.CardNumberEntry3.Text + CreditCardView.CardNumberEntry4.Text;

                    // int.Parse throws on an empty or non-numeric month, year or CVC. The catch
                    // below logs the exception and shows the generic checkout error.
                    token = await Resolver.Resolve<IStripe>().CreatePaymentMethodToken(card, int.Parse(CreditCardView.CardExpirationDateMonth.Text), int.Parse(CreditCardView.CardExpirationDateYear.Text), int.Parse(CreditCardView.CardCVC.Text));

                    // A null token stops the flow with an error alert, and checkout is not
                    // attempted.
                    if (token == null)
                    {
                        await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.CreditCardPage.ErrorFailedToCreateStripeToken, "Ok");
                        return;
                    }
                }

                // Exactly one card reference is filled. A new card sends the token with a null
                // CreditCardId; a stored card sends its id with a null token.
                var response = await new StripeController().CheckoutAsync(new Api.Models.Stripe.Checkout.Request() {
                    Stripe = new Api.Models.Stripe.Checkout.Request.StripeHash()
                    {
                        OrderId = Intent.PaymentIntent.OrderId,
                        PaymentMethodToken = token,
                        CreditCardId = CreditCard?.Id
                    }
                });

                BuyButtonLayout.IsLoading = false;

                if (!response.IsSuccessStatusCode)
                {
                    // A RequiresAction error sends the payment into the 3D Secure web-view flow
                    // instead of treating it as a failure.
                    var stripeCardError = response.Errors?.FirstOrDefault(index => index.Type == Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum.RequiresAction);

                    if (stripeCardError != null)
                    {
                        // Captured here because the confirm request runs later, inside the web
                        // view's Navigated handler.
                        var paymentIntentToken = stripeCardError.Options.PaymentIntentToken;

                        var layout = new Api.Models.PaymentLayout()
                        {
                            RedirectUrl = stripeCardError.Options.StripeUrl
                        };

                        var webViewPaymentPage = new WebViewPaymentPage();

                        // Fires on every navigation in the modal web view. Only the 3D Secure
                        // completion address closes the modal and sends the confirm request for
                        // the same order.
                        webViewPaymentPage.WebView.Navigated += async (sender, args) => {

                            if(args.Url.Contains("hooks.stripe.com/3d_secure/complete"))
                            {
                                await Navigation.PopModalAsync(true);

                                var confirmResponse = await new StripeController().ConfirmAsync(new Api.Models.Stripe.Confirm.Request() {
                                    Stripe = new Api.Models.Stripe.Confirm.Request.StripeHash()
                                    {
                                        OrderId = Intent.PaymentIntent.OrderId,
                                        PaymentIntentToken = paymentIntentToken
                                    }
                                });

                                if (confirmResponse.IsSuccessStatusCode)
                                {
                                    await DisplayAlert(Localization.CreditCardPage.CheckoutSuccessfullAlertTitle, Localization.CreditCardPage.CheckoutSuccessfullAlertText, Localization.SettingsEditBillingAddressPage.Ok);

                                    // Hands over the order from the first checkout response; the
                                    // confirm response's order is not used.
                                    Intent.OnSuccess?.Invoke(response.Order);
                                }
                                else
                                {
                                    var error = JsonConvert.SerializeObject(response.Errors);

                                    Resolver.Resolve<ILoggingServiceProvider>().Error("Payment::Stripe::CheckoutAsync::3DSecure", null, error);

                                    await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.CreditCardPage.ErrorDuringServicePackageCheckout, Localization.SettingsEditBillingAddressPage.Ok);
                                }
                            }
                        };

                        // Shows the verification page modally and returns at once. The rest of
                        // this payment continues in the Navigated handler above.
                        new ModalNavigationCommand<PaymentPageIntent, WebViewPaymentPage>(Navigation, webViewPaymentPage).Execute(new PaymentPageIntent()
                        {
                            PaymentLayout = layout
                        });
                        return;
                    }

                    // Any other checkout failure is serialized and logged; no alert is shown for
                    // it here.
                    var serializedErrors = JsonConvert.SerializeObject(response.Errors);
                    
                    Resolver.Resolve<ILoggingServiceProvider>().Error("Payment::Stripe::CheckoutAsync", null, serializedErrors);

                    return;
                }

                // After a successful checkout with a new card, its token is sent to
                // CreditCardsController.UpdateAsync. That response is not checked before the
                // success alert.
                if (CreditCard == null)
                {
                    await new CreditCardsController().UpdateAsync(new Api.Models.CreditCards.Update.Request() {
                        Stripe = new Api.Models.CreditCards.Update.Request.StripeHash()
                        {
                            Token = token
                        }
                    });
                }

                await DisplayAlert(Localization.CreditCardPage.CheckoutSuccessfullAlertTitle, Localization.CreditCardPage.CheckoutSuccessfullAlertText, Localization.SettingsEditBillingAddressPage.Ok);

                Intent.OnSuccess?.Invoke(response.Order);
            }
            catch (Exception e)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Error("Payment::Stripe::CheckoutAsync::Catch", e);

                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.CreditCardPage.ErrorDuringServicePackageCheckout, Localization.SettingsEditBillingAddressPage.Ok);
            }
        }
    }
}
