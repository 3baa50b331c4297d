/*
 * Collects a replacement card in a CreditCardView, turns it into a Stripe payment-method token and
 * re-runs checkout for the order in PaymentIntent. SetupControls builds the controls and
 * SetupLayout places them inside a ScrollView. The Update button's command runs
 * BuyProductWithProgressIndicator, which wraps UpdateCard in a loading state. When checkout
 * reports that further authentication is required, a modal web page handles 3-D Secure, and a
 * Navigated handler confirms the payment once that finishes. Success on either path shows an
 * alert, pops this page and passes the order to OnSuccess; failures show an error alert and leave
 * the page open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Shop.Payments;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Serialize.Error;
using Member.Base.Api.Models.Stripe.Checkout;
using Member.Base.Views;
using Brasalia.Core.Api;
using App.Platform.Services.PaymentsService;
using App.Platform.Forms.Controls;
using App.Platform.Commands.Navigation;

namespace Member.Base.Pages.Payment
{
	[Provides(typeof(EditCreditCardPage))]
	public class EditCreditCardPage : AsyncContentPage
	{
        /// <summary>
        /// Set after the first OnAppearing, so the iOS gesture disabling runs only once even when
        /// the page reappears after a modal closes.
        /// </summary>
        bool _isInited = false;

        public Label DescriptionLabel { get; set; }

		public Button UpdateButton { get; set; }

        public LoadingStackLayout UpdateButtonLayout { get; set; }

		public CreditCardView CreditCardView { get; set; }

        /// <summary>
        /// Called with the checkout response's order once payment completes, either directly or
        /// after 3-D Secure confirmation.
        /// </summary>
        public Action<Api.Models.Serialize.Order.Purchased> OnSuccess { get; set; }

        /// <summary>
        /// Supplies the OrderId sent to both the checkout call and the confirm call, so it must be
        /// set before the Update button is pressed.
        /// </summary>
        public PaymentIntent PaymentIntent { get; set; }

		protected override void SetupControls()
        {
			DescriptionLabel = new Label
			{
				StyleClass = new[] { "ScrollViewStackLayoutLabelDescription" },
				ClassId = "Description",
                Text = Localization.EditCreditCardPage.Description
			};

            UpdateButton = new Button
            {
                StyleClass = new[] { "ScrollViewUpdate" },
                Text = Localization.EditCreditCardPage.UpdateButtonText,
                ClassId = "Update"
            };
            UpdateButton.Command = new Command(BuyProductWithProgressIndicator);

            UpdateButtonLayout = new LoadingStackLayout();
            UpdateButtonLayout.Children.Add(UpdateButton);

            // Scrolls the Update button into view once the card details are filled. The cast
            // relies on SetupLayout having made a ScrollView the page content.
            CreditCardView = new CreditCardView { CardInfoFilled = () => (Content as ScrollView).ScrollToAsync(UpdateButton, ScrollToPosition.Center, true) };
            CreditCardView.InitBillingEntriesSubscriptions();
		}

		protected override void SetupLayout()
		{
            var scrollView = new ScrollView();

            var scrollLayout = new StackLayout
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
                    UpdateButtonLayout
                }
            };

			scrollView.Content = scrollLayout;
			Content = scrollView;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_isInited)
            {
                IOSDisablePageGestureRecognizer.Invoke();
            }

            _isInited = true;
        }

        /// <summary>
        /// Declared async void because it is a Command target. IsLoading is cleared after
        /// UpdateCard returns, including after its silent early return and its caught errors. On
        /// the 3-D Secure path UpdateCard returns as soon as the modal opens, so the spinner stops
        /// before confirmation happens.
        /// </summary>
        protected async void BuyProductWithProgressIndicator()
        {
            IOSHideKeyboard.Invoke();
            UpdateButtonLayout.IsLoading = true;

            await UpdateCard();

            UpdateButtonLayout.IsLoading = false;
        }

        async Task UpdateCard()
        {
            try
            {
                // The four entries are joined without separators; for example
                // "4242"+"4242"+"4242"+"4242" gives the 16-digit number passed to the tokenizer.
                string fullNumber = CreditCardView.CardNumberEntry1.Text + CreditCardView.CardNumberEntry2.Text
                        + CreditCardView.CardNumberEntry3.Text + CreditCardView.CardNumberEntry4.Text;
                
                // int.Parse throws on empty or non-numeric expiry or CVC text. The exception
                // reaches the catch below, which shows the generic update error.
                var paymentMethodToken = await Resolver.Resolve<IStripe>().CreatePaymentMethodToken(fullNumber,
                    int.Parse(CreditCardView.CardExpirationDateMonth.Text), int.Parse(CreditCardView.CardExpirationDateYear.Text), int.Parse(CreditCardView.CardCVC.Text));

                // A null token ends the attempt with no alert.
                if (paymentMethodToken == null) { return; }

                var response = await new StripeController().CheckoutAsync(new Request
                {
                    Stripe = new Request.StripeHash
                    {
                        OrderId = PaymentIntent.OrderId,
                        PaymentMethodToken = paymentMethodToken,
                    }
                });

                // This branch is taken only when checkout did not complete and at least one error
                // has type RequiresAction. The redirect URL and payment intent token are read from
                // the first error in the list.
                if (response.StatusCode != StatusCode.Completed && response.Errors.Any((index) => index.Type == StripeErrorIndex.TypeEnum.RequiresAction))
                {
                    var options = response.Errors.First().Options;

                    var paymentIntent = new PaymentPageIntent
                    {
                        PaymentLayout = new PaymentLayout
                        {
                            RedirectUrl = options.StripeUrl,
                        }
                    };

                    var webPage = new WebViewPaymentPage();

                    // Subscribed before the modal opens so the completion redirect is not missed.
                    // Every navigation is checked, and only the 3-D Secure completion URL starts
                    // the close-and-confirm sequence.
                    webPage.WebView.Navigated += async (sender, args) =>
                    {
                        if (args.Url.Contains("hooks.stripe.com/3d_secure/complete"))
                        {
                            // The modal is closed before confirming, so the alerts below appear
                            // over this page.
                            await Navigation.PopModalAsync(true);

                            var confirmResponse = await new StripeController().ConfirmAsync(new Api.Models.Stripe.Confirm.Request
                            {
                                Stripe = new Api.Models.Stripe.Confirm.Request.StripeHash
                                {
                                    OrderId = PaymentIntent.OrderId,
                                    PaymentIntentToken = options.PaymentIntentToken
                                }
                            });

                            if (confirmResponse.StatusCode == StatusCode.Completed)
                            {
                                await DisplayAlert(Localization.CreditCardPage.CheckoutSuccessfullAlertTitle, Localization.CreditCardPage.CheckoutSuccessfullAlertText, Localization.SettingsEditBillingAddressPage.Ok);
                                await Navigation.PopAsync();
                                // Passes the order from the original checkout response, not from
                                // the confirm response.
                                OnSuccess?.Invoke(response.Order);
                            }
                            else
                            {
                                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.CreditCardPage.ErrorDuringServicePackageCheckout, Localization.SettingsEditBillingAddressPage.Ok);
                            }
                        }
                    };

                    new ModalNavigationCommand<PaymentPageIntent, WebViewPaymentPage>(Navigation, webPage).Execute(paymentIntent);

                }
                else if (response.StatusCode == StatusCode.Completed)
                {
                    await DisplayAlert(Localization.EditCreditCardPage.UpdateSuccessfullAlertTitle, Localization.EditCreditCardPage.UpdateSuccessfullAlertText, Localization.EditCreditCardPage.Ok);
                    await Navigation.PopAsync();
                    OnSuccess?.Invoke(response.Order);
                }
                else
                {
                    // Covers a non-completed checkout whose errors contain no RequiresAction
                    // entry.
                    await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.EditCreditCardPage.ErrorDuringUpate, Localization.EditCreditCardPage.Ok);
                }
            }
            catch
            {
                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.EditCreditCardPage.ErrorDuringUpate, Localization.EditCreditCardPage.Ok);
            }
        }
	}
}
