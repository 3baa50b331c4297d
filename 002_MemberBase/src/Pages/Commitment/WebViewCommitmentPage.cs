using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Pages.Commitment
{
    /// <summary>
    /// Health statement and induction: the confirmation's HTML text shown in a web view.
    /// </summary>
    [Provides(typeof(WebViewCommitmentPage))]
    public class WebViewCommitmentPage : BaseCommitmentPage
    {
        public ExtendedWebView WebView { get; set; }

        protected override View SetupBodyLayout()
        {
            WebView = new ExtendedWebView();
            return WebView;
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            WebView.Source = new HtmlWebViewSource { Html = Confirmation?.Text };
        }
    }
}
