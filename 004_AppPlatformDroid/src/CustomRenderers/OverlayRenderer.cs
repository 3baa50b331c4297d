/*
 * Renders an Overlay as the content of an Android Dialog rather than inside the page. When the
 * element is set, the renderer wraps its own view group in a transparent, untitled full-screen
 * dialog and shows it. The dialog field is internal so the overlay manager can reshow or hide it
 * later. A non-null RealHeight turns the dialog into a bottom panel of that height that leaves the
 * page behind usable. InterceptAndroidKeys decides whether back dismisses the dialog and whether
 * the panel takes focus. OnLayout then places the Forms element in dialog coordinates.
 */
using App.Platform.Forms;
using App.Platform.Ioc;
using Android.App;
using Android.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(App.Platform.Forms.Overlay), typeof(App.Platform.Droid.CustomRenderers.OverlayRenderer))]

namespace App.Platform.Droid.CustomRenderers
{
    public class OverlayRenderer : ViewRenderer<Overlay, Android.Views.ViewGroup>
    {
        internal Dialog dialog;

        public OverlayRenderer(Android.Content.Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(
            ElementChangedEventArgs<Overlay> e)
        {
            base.OnElementChanged(e);
            dialog = new Dialog(Xamarin.Essentials.Platform.CurrentActivity, Resource.Style.FullScreenDialogTheme);
            dialog.RequestWindowFeature((int) WindowFeatures.NoTitle);
            dialog.SetContentView(ViewGroup);
            dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(
                                                    Android.Graphics.Color.Transparent));
            if (Element.RealHeight != null)
            {
                // With no dimming and with NotTouchModal set, touches outside the panel go to the
                // activity window behind it.
                dialog.Window.ClearFlags(WindowManagerFlags.DimBehind);
                dialog.Window.AddFlags(WindowManagerFlags.NotTouchModal);
            }

            if (Element.InterceptAndroidKeys == false)
            {
                // Back then no longer dismisses the dialog.
                dialog.SetCancelable(false);
            }

            if (Element.RealHeight != null)
            {
                dialog.Window.SetGravity(GravityFlags.Bottom);
                // Width is the full screen in pixels, and height converts RealHeight from Forms
                // units. For example, 200 at density 3 gives 600 px.
                dialog.Window.SetLayout(
                    Xamarin.Essentials.Platform.CurrentActivity.Resources.DisplayMetrics.WidthPixels,
                    (int) (Element.RealHeight.Value *
                           Xamarin.Essentials.Platform.CurrentActivity.Resources.DisplayMetrics.Density));
                if (Element.InterceptAndroidKeys == false)
                {
                    // NotFocusable keeps key and back events with the activity, while
                    // AltFocusableIm still lets the panel interact with the soft keyboard.
                    dialog.Window.AddFlags(WindowManagerFlags.NotFocusable);
                    dialog.Window.AddFlags(WindowManagerFlags.AltFocusableIm);
                }
            }

            if (dialog.IsShowing == false)
            {
                dialog.Show();
            }
        }

        protected override void OnLayout(bool changed,
                                         int l,
                                         int t,
                                         int r,
                                         int b)
        {
            base.OnLayout(changed,
                          l,
                          t,
                          r,
                          b);

            var mActivity = Xamarin.Essentials.Platform.CurrentActivity;

            if (Element.RealHeight != null)
            {
                // In bottom mode, pixel bounds are turned into Forms units and the element is
                // pinned to the bottom. For example, b = 1800 at density 3 is 600, so with
                // RealHeight 200 the element starts at y = 400.
                this.Element.Layout(new Rectangle(0,
                                                  b / mActivity.Resources.DisplayMetrics.Density -
                                                  Element.RealHeight.Value,
                                                  (r - l) /
                                                  mActivity.Resources.DisplayMetrics.Density,
                                                  Element.RealHeight.Value));
            }
            else
            {
                this.Element.Layout(new Rectangle(0,
                                                  0,
                                                  (r - l) /
                                                  mActivity.Resources.DisplayMetrics.Density,
                                                  (b - t) /
                                                  mActivity.Resources.DisplayMetrics.Density));
            }
        }
    }
}
