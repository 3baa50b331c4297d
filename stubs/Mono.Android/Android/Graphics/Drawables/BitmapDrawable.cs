// Stands in for Mono.Android's Android.Graphics.Drawables.BitmapDrawable: a bitmap as a drawable.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }
}
