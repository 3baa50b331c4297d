// Stand-in for Xamarin.Essentials' MediaPicker: there is no camera or gallery here, so each call
// draws a small PNG into the cache folder and gives that back.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(WritePhoto("gallery", SKColors.SteelBlue));

        public static Task<FileResult> CapturePhotoAsync() => Task.FromResult(WritePhoto("camera", SKColors.IndianRed));

        private static FileResult WritePhoto(string source, SKColor color)
        {
            var path = Path.Combine(FileSystem.CacheDirectory, $"{source}_{Guid.NewGuid():N}.png");

            using (var bitmap = new SKBitmap(64, 48))
            {
                bitmap.Erase(color);
                using (var data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                using (var stream = File.Create(path))
                {
                    data.SaveTo(stream);
                }
            }

            return new FileResult(path);
        }
    }
}
