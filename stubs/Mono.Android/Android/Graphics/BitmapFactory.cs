// Stands in for Mono.Android's Android.Graphics.BitmapFactory: decodes encoded images (PNG, JPEG, ...) with SkiaSharp.
using System;
using SkiaSharp;

namespace Android.Graphics
{
    public class BitmapFactory : Java.Lang.Object
    {
        /// <summary>
        /// Null when the bytes are no image it can decode, as on Android.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            using (SKData encoded = SKData.CreateCopy(new ReadOnlySpan<byte>(data, offset, length)))
            using (SKCodec codec = SKCodec.Create(encoded))
            {
                return codec == null ? null : new Bitmap(SKBitmap.Decode(codec));
            }
        }
    }
}
