// Stands in for Mono.Android's Android.Graphics.Canvas: what View.Draw paints on; there is no screen to paint here.
namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
    }
}
