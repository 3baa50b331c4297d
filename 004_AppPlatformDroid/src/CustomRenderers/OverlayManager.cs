/*
 * Shows and hides an Overlay as an Android dialog. NoticeOverlay sizes the overlay to the screen
 * minus the status bar. It then either creates the overlay's renderer, whose element setup builds
 * and shows the dialog, or reshows the dialog that the existing renderer holds. DiscardOverlay
 * only hides the dialog, keeping the renderer for the next show.
 */
using App.Platform.Forms;
using App.Platform.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace App.Platform.Droid.CustomRenderers
{
    [Provides(typeof(Overlay.IOverlayManager), Singleton = true)]
    public class OverlayManager : Overlay.IOverlayManager
    {
        public void NoticeOverlay(Overlay overlay)
        {
            var mActivity = Xamarin.Essentials.Platform.CurrentActivity;
            int statusBarHeight = 0;
            int resourceId = mActivity.Resources.GetIdentifier("status_bar_height",
                                                               "dimen",
                                                               "android");
            if (resourceId > 0)
            {
                statusBarHeight = mActivity.Resources.GetDimensionPixelSize(resourceId);
            }

            // Pixels become Forms units by dividing by density. For example, 1080 px at density
            // 2.625 gives about 411, and a 2400 px height less a 63 px status bar gives about 890.
            overlay.WidthRequest =
                DeviceDisplay.MainDisplayInfo.Width / mActivity.Resources.DisplayMetrics.Density;
            overlay.HeightRequest = (DeviceDisplay.MainDisplayInfo.Height - statusBarHeight) /
                                    mActivity.Resources.DisplayMetrics.Density;
            if (overlay.Renderer == null)
            {
                overlay.Renderer = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(overlay, mActivity);
            }
            else
            {
                (overlay.Renderer as OverlayRenderer).dialog.Show();
            }
        }

        public void DiscardOverlay(Overlay overlay)
        {
            (overlay.Renderer as OverlayRenderer).dialog.Hide();
        }
    }
}
