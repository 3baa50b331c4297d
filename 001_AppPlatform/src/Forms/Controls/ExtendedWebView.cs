using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// The app's web view for embedded content.
    /// </summary>
    public class ExtendedWebView : WebView
    {
    }
}
