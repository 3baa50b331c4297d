using System;
using System.Threading.Tasks;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using App.Platform.Services;
using App.Platform.Services.Navigation;
using Xamarin.Forms;

namespace Member.Base.Pages.Payment
{
    /// <summary>
    /// Pays in a web view: opens the layout's redirect URL, and the provider's redirect to
    /// SuccessUrl or FailureUrl, which the purchase request names, ends the payment.
    /// </summary>
    [Provides(typeof(WebViewPaymentPage))]
    public class WebViewPaymentPage : PaymentPage
    {
        /// <summary>
        /// App-scheme addresses, so the web flow ends in the app and never loads them.
        /// </summary>
        public static string SuccessUrl => $"{Resolver.Resolve<IConfiguration>().UrlScheme}://payment/success";

        public static string FailureUrl => $"{Resolver.Resolve<IConfiguration>().UrlScheme}://payment/failure";

        /// <summary>
        /// Made with the page, so a caller can listen to it before the page is shown.
        /// </summary>
        public ExtendedWebView WebView { get; } = new ExtendedWebView();

        public WebViewPaymentPage()
        {
            WebView.Navigating += WebViewOnNavigating;
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();
            Content = WebView;
        }

        protected override Task LoadPageAsync()
        {
            WebView.Source = Intent?.PaymentLayout?.RedirectUrl;
            return Task.CompletedTask;
        }

        protected virtual async void WebViewOnNavigating(object sender, WebNavigatingEventArgs args)
        {
            var success = args.Url.StartsWith(SuccessUrl, StringComparison.OrdinalIgnoreCase);
            if (!success && !args.Url.StartsWith(FailureUrl, StringComparison.OrdinalIgnoreCase))
                return;

            args.Cancel = true;
            var navigation = Resolver.Resolve<INavigationService>();
            await navigation.PopAsync(true);

            if (success)
            {
                await navigation.TopPage.DisplayAlert(Localization.CreditCardPage.CheckoutSuccessfullAlertTitle, Localization.CreditCardPage.CheckoutSuccessfullAlertText, Localization.SettingsEditBillingAddressPage.Ok);
                // The redirect carries no order, so the success callback receives null.
                Intent.OnSuccess?.Invoke(null);
            }
            else
            {
                await navigation.TopPage.DisplayAlert(Localization.PaymentPage.FailedToPurchaseAlert.Title, Localization.PaymentPage.FailedToPurchaseAlert.Text, Localization.PaymentPage.FailedToPurchaseAlert.ConfirmButton);
            }
        }
    }
}
