// Stands in for Mono.Android's Android.Webkit.WebView: a web view and the chrome client it reports to.
using Android.Content;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        public WebView(Context context)
            : base(context)
        {
        }

        public WebChromeClient WebChromeClient { get; private set; }

        public void SetWebChromeClient(WebChromeClient client)
        {
            WebChromeClient = client;
        }
    }
}
