// Stands in for Mono.Android's Android.Graphics.Bitmap: decoded pixels, held by a SkiaSharp bitmap.
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(SKBitmap pixels)
        {
            Pixels = pixels;
        }

        internal SKBitmap Pixels { get; }

        public int Width => Pixels.Width;

        public int Height => Pixels.Height;
    }
}
