// Stands in for Xamarin.Forms.Platform.Android's PlatformEffect: an effect on a renderer's views.
using Android.Views;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class PlatformEffect : PlatformEffect<ViewGroup, global::Android.Views.View>
    {
    }
}
