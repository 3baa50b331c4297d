// Stands in for Mono.Android's Android.Webkit.WebChromeClient: what a web view asks of the app, such as showing a video fullscreen.
using Android.Views;

namespace Android.Webkit
{
    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnShowCustomView(View view, ICustomViewCallback callback)
        {
        }

        public virtual void OnHideCustomView()
        {
        }

        public interface ICustomViewCallback
        {
            void OnCustomViewHidden();
        }
    }
}
