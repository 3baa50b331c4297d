// Stands in for Mono.Android's Android.Graphics.Drawables.Drawable: something a view can draw as background or image.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }
}
