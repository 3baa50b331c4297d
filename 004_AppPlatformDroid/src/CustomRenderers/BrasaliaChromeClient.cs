/*
 * Shows a web page's fullscreen video by putting the view the WebView hands over into a black,
 * screen-covering InterceptFrame on the activity's decor view. It switches the orientation to the
 * app's fullscreen-video setting and hides the system bars in immersive sticky mode.
 * OnHideCustomView undoes these steps, restores the app's supported orientations and the saved
 * system UI flags, and raises CustomViewHidden half a second later. While fullscreen, the touches
 * the frame sees go to the shared AndroidControlPanel so it can show or hide itself, and on
 * MainActivity the back key leaves fullscreen first. A non-null mCustomView marks the fullscreen
 * state.
 */
using App.Platform.Droid.Platform;
using App.Platform.Droid.Utils;
using System;
using Android.Content;
using Android.Webkit;
using Android.OS;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using App.Platform.Forms;
using App.Platform.Ioc;
using Application = App.Platform.Forms.Application;

namespace App.Platform.Droid.CustomRenderers
{
    public class BrasaliaChromeClient : WebChromeClient
    {
        protected Activity activity;
        protected View mCustomView;
        protected ICustomViewCallback mCustomViewCallback;
        private AndroidControlPanel _controlPanelLayout;
        public Action CustomViewShown { get; set; }
        public Action CustomViewHidden { get; set; }

        public bool IsFullscreenMode
        {
            get
            {
                return mCustomView != null;
            }
        }

        protected FrameLayout mDecorView = null;
        protected InterceptFrame mFullscreenContainer = null;
        protected StatusBarVisibility normalSystemUIVisibility;
        protected FrameLayout.LayoutParams COVER_SCREEN_PARAMS = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
        protected FrameLayout.LayoutParams WRAP_PARAMS = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public BrasaliaChromeClient(Activity activity, AndroidControlPanel controlPanelLayout)
        {
            this.activity = activity;
            _controlPanelLayout = controlPanelLayout;

            // Sets a callback method to dismiss the fullscreen take the precendece over the app backbutton handling
            if (activity is MainActivity)
            {
                (activity as MainActivity).BackButtonCallback = () =>
                {
                    if (mCustomView == null)
                    {
                        // Fullscreen is not enabled. Return false so that other MainActivity.BackButtonCallback may handle it.
                        return false;
                    }

                    this.OnHideCustomView();
                    return true;
                };
            }
        }

        public override void OnShowCustomView(View view, ICustomViewCallback callback)
        {
            // CustomViewShown is raised before the duplicate check, so it also fires when a second
            // view is refused.
            if (CustomViewShown != null)
            {
                this.CustomViewShown();
            }
            // When a view is already shown, the new one is refused by telling the WebView at once
            // that it was hidden.
            if (mCustomView != null)
            {
                callback.OnCustomViewHidden();
                return;
            }

            // The orientation comes from the Application resolved through Ioc and is converted to
            // the Android value by OrientationUtils.
            this.activity.RequestedOrientation = Utils.OrientationUtils.ToNative(Ioc.Resolver.Resolve<Application>().InterfaceOrientationsForFullscreenVideoPlayback);
            this.mDecorView = this.activity.Window.DecorView as FrameLayout;

            mFullscreenContainer = new InterceptFrame(activity);
            // The handler is added here and removed in OnHideCustomView, so each fullscreen
            // session subscribes the panel once, on its own frame.
            mFullscreenContainer.MotionAction += _controlPanelLayout.HandleTouches;
            mFullscreenContainer.SetBackgroundColor(Color.Black);
            mFullscreenContainer.AddView(view, COVER_SCREEN_PARAMS);

            // Starts the panel's 3 s auto-hide timer as fullscreen begins.
            _controlPanelLayout.StartAnimation();

            this.mDecorView.AddView(mFullscreenContainer, COVER_SCREEN_PARAMS);

            mCustomView = view;
            mCustomViewCallback = callback;

            SystemUiFlags uiFlags = SystemUiFlags.LayoutStable | SystemUiFlags.LayoutHideNavigation | SystemUiFlags.LayoutFullscreen
                                    | SystemUiFlags.HideNavigation | SystemUiFlags.Fullscreen | SystemUiFlags.ImmersiveSticky;
            // The previous flags are saved so OnHideCustomView can put them back. ImmersiveSticky
            // lets a swipe show the bars for a moment without leaving this mode.
            normalSystemUIVisibility = this.activity.Window.DecorView.SystemUiVisibility;
            activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)uiFlags;
        }

        public override void OnHideCustomView()
        {
            // This guard makes repeated hides harmless, including the one that comes through the
            // back-key callback.
            if (mCustomView == null)
            {
                return;
            }

            this.activity.RequestedOrientation = OrientationUtils.ToNative(Ioc.Resolver.Resolve<Application>().SupportedIntefaceOrientations);
            mFullscreenContainer.RemoveAllViews();
            mDecorView.RemoveView(mFullscreenContainer);

            // Tells the WebView that the custom view is gone, so the page can leave its fullscreen
            // state.
            mCustomViewCallback.OnCustomViewHidden();

            mFullscreenContainer.MotionAction -= _controlPanelLayout.HandleTouches;
            mFullscreenContainer = null;
            mCustomView = null;

            this.activity.Window.DecorView.SystemUiVisibility = normalSystemUIVisibility;

            // CustomViewHidden is posted 500 ms later on the calling thread's looper, after the
            // decor view and the flags have been restored.
            new Handler().PostDelayed(() =>
            {
                if (CustomViewHidden != null)
                {
                    this.CustomViewHidden();
                }
            }, 500);
        }
    }

    /// <summary>
    /// This frame reports each touch event on its way to its children through MotionAction. Because
    /// OnInterceptTouchEvent returns false, it never takes the event and the children still receive
    /// it as usual.
    /// </summary>
    public class InterceptFrame : FrameLayout
    {
        public Action<MotionEvent> MotionAction;

        public InterceptFrame(Context context) : base(context)
        {
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            this.MotionAction?.Invoke(ev);
            return false;
        }
    }
}
