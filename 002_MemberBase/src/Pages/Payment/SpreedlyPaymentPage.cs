/*
 * Runs a hosted card-payment flow for an order in a web view and reacts when the flow redirects
 * back to the app's own URL scheme. LoadPageAsync builds the start URL from the configured base
 * URL, the order id, the payment provider and that scheme. WebViewOnNavigating catches the return
 * redirect, pops the page and acts on the status value in its query string.
 */
using System;
using System.Web;
using Brasalia.Core.Api;
using App.Platform.Commands.Navigation;
using App.Platform.Extensions;
using App.Platform.Ioc;
using App.Platform.Services.Navigation;
using App.Platform.Providers;
using System.Threading.Tasks;
using App.Platform.Api;
using Xamarin.Forms;
using App.Platform.Services;

namespace Member.Base.Pages.Payment
{
    [Provides(typeof(SpreedlyPaymentPage))]
    public class SpreedlyPaymentPage : WebViewPaymentPage
    {
        protected override void OnPageLoading()
        {
            Title = "GLOBALPAYMENTS";
        }

        protected override async Task LoadPageAsync()
        {
            await base.LoadPageAsync();

            var config = App.Platform.Ioc.Resolver.Resolve<IConfiguration>();

            string paymentProvider = Intent.PaymentLayout.PaymentProvider.ToEnumString();
            // url_schema tells the server which scheme to redirect back to, which is the scheme
            // WebViewOnNavigating checks for.
            string url = $"{config.BaseUrl}/api/mobile/spreedly_express/init_flow/{Intent.PaymentIntent.OrderId}?payment_provider={paymentProvider}&url_schema={config.UrlScheme}";

            WebView.Source = url;
        }

        protected override async void WebViewOnNavigating(object sender, WebNavigatingEventArgs args)
        {
            var config = App.Platform.Ioc.Resolver.Resolve<IConfiguration>();
            var roteUrl = new Uri(args.Url);
            // Only the app-scheme redirect with path "/spreedly_express" is handled; every other
            // navigation passes through untouched.
            if (roteUrl.Scheme == config.UrlScheme && roteUrl.LocalPath == "/spreedly_express")
            {
                var navigation = App.Platform.Ioc.Resolver.Resolve<INavigationService>();
                await navigation.PopAsync(true);

                var status = HttpUtility.ParseQueryString(roteUrl.Query).Get("status");

                // "ok" reports success and calls OnSuccess with null. "closed" does nothing beyond
                // the pop already done. Any other status is logged, shown as a failure alert and
                // unwinds to the root page.
                if (status == "ok")
                {
                    await navigation.TopPage.DisplayAlert(Localization.CreditCardPage.CheckoutSuccessfullAlertTitle, Localization.CreditCardPage.CheckoutSuccessfullAlertText, "Ok");
                    Intent.OnSuccess?.Invoke(null);
                }
                else if (status != "closed")
                {
                    App.Platform.Ioc.Resolver.Resolve<ILoggingServiceProvider>().Error("Payment::Spreedly::WebViewOnNavigating", null, args.Url);
                    await navigation.TopPage.DisplayAlert(Localization.PaymentPage.FailedToPurchaseAlert.Title, Localization.PaymentPage.FailedToPurchaseAlert.Text, Localization.PaymentPage.FailedToPurchaseAlert.ConfirmButton);
                    await navigation.PopToRootAsync();
                }
            }
        }
    }
}
