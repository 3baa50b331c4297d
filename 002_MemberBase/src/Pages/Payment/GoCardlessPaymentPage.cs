/*
 * Loads a direct-debit mandate setup flow in a web view and watches its navigations for the
 * result. LoadPageAsync points the view at the server's redirect-flow endpoint.
 * WebViewOnNavigating pulls the mandate id out of the final bridge URL and hands it to the
 * intent's PayWithMandateCallback; any other URL outside the init flow is logged as an error.
 */
using Brasalia.Core.Api;
using App.Platform.Commands.Navigation;
using System;
using System.Text.RegularExpressions;
using System.Linq;
using App.Platform.Ioc;
using App.Platform.Services;
using App.Platform.Providers;
using System.Threading.Tasks;
using App.Platform.Api;
using App.Platform.Forms.Pages;
using Xamarin.Forms;
using App.Platform.Services.Navigation;
using App.Platform.Forms.Helpers;
using Member.Base.Api.Models;
using Newtonsoft.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace Member.Base.Pages.Payment
{
    [Provides(typeof(GoCardlessPaymentPage))]
    public class GoCardlessPaymentPage : WebViewPaymentPage
    {
        protected override void OnPageLoading()
        {
            Title = "DIRECT DEBIT";
        }

        protected override async Task LoadPageAsync()
        {
            await base.LoadPageAsync();
            var configuration = App.Platform.Ioc.Resolver.Resolve<IConfiguration>();
            WebView.Source = $"{configuration.BaseUrl}/api/external/gocardless/init_redirect_flow";
        }

        protected override void WebViewOnNavigating(object sender, WebNavigatingEventArgs args)
        {
            if (args.Url.EndsWith("#success", StringComparison.OrdinalIgnoreCase) && args.Url.Contains("/home/bridge?bridge_payload="))
            {
                // The URL is unescaped first so the JSON between "bridge_payload=" and "#success"
                // can be captured. For example, an encoded {"mandate_id":"MD1"} yields "MD1" for
                // the callback below.
                var parsed = Regex.Match(Uri.UnescapeDataString(args.Url), "bridge_payload=(.+)#success");
                var vals = JObject.Parse(parsed.Groups[1].Value);
                Intent.PayWithMandateCallback?.Invoke(this, vals.GetValue("mandate_id").Value<string>());
            }
            else if (!args.Url.Contains("init_redirect_flow"))
                App.Platform.Ioc.Resolver.Resolve<ILoggingServiceProvider>().Error("Payment::GoCardless::CreateMandate::WebViewOnNavigating", null, args.Url);
        }
    }
}
