/*
 * Renders an EmbeddedVideoWebView as a WebView that ignores move touches, paired with a control
 * panel and a fullscreen chrome client. Status changes from the element refresh the panel's time
 * labels and seek bar. A seek released on the panel is sent back to the element as a 0–1 fraction.
 */
using Android.Views;
using App.Platform.Forms.Controls;
using System;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(App.Platform.Forms.Controls.EmbeddedVideoWebView), typeof(App.Platform.Droid.CustomRenderers.NonScrollingWebViewRenderer))]

namespace App.Platform.Droid.CustomRenderers
{
    public class NonScrollingWebViewRenderer : WebViewRenderer, View.IOnTouchListener
    {
        private EmbeddedVideoWebView _embeddedVideo;
        private AndroidControlPanel _controlBarLayout;

        public NonScrollingWebViewRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            // The handlers are removed from the previous element and panel so the old objects no
            // longer call into this renderer.
            if (e.OldElement != null)
            {
                _controlBarLayout.SetCurrentPercent -= this.SetCurrentTimeHandler;
                _embeddedVideo.StatusChanged -= this.StatusChangedHandler;
                this.Control.SetWebChromeClient(null);
            }

            if (e.NewElement != null)
            {
                // Each new element gets its own panel and chrome client; the panel is handed to
                // the chrome client, which shows it in fullscreen.
                _controlBarLayout = new AndroidControlPanel(this.Context);
                _controlBarLayout.SetCurrentPercent += this.SetCurrentTimeHandler;

                _embeddedVideo = (EmbeddedVideoWebView)e.NewElement;
                _embeddedVideo.StatusChanged += this.StatusChangedHandler;
                this.Control.SetWebChromeClient(new BrasaliaChromeClient(this.Context as Android.App.Activity, _controlBarLayout));

                this.Control.SetOnTouchListener(this);
            }
        }

        private void StatusChangedHandler(App.Platform.Utils.VideoNetworksStatus status)
        {
            _controlBarLayout.Update(_embeddedVideo.Seconds, _embeddedVideo.Duration, _embeddedVideo.Percent);
        }

        private void SetCurrentTimeHandler(float percent)
        {
            _embeddedVideo.SetCurrentPercent(percent);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Taking Move events keeps the WebView from scrolling. Returning false for every other
            // action lets taps and the rest reach the WebView as usual.
            return e.Action == MotionEventActions.Move;
        }
    }
}
