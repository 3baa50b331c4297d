/*
 * Reads the photo's EXIF origin through SkiaSharp on a worker thread. For a quarter, half or
 * three-quarter turn, it draws the photo rotated into a new bitmap and saves that as a JPEG; any
 * other origin, mirrored ones included, leaves the file untouched.
 */
using System.IO;
using System.Threading.Tasks;
using App.Platform.Media;
using SkiaSharp;

namespace App.Platform.Droid.Media
{
    /// <summary>
    /// Turns a photo that the camera stored sideways or upside down (marked so in its EXIF data)
    /// upright.
    /// </summary>
    public class NormalizeImageOrientation : INormalizeImageOrientation
    {
        /// <summary>
        /// An upright photo keeps its path; a turned one is written upright as a JPEG beside it.
        /// </summary>
        public Task<string> NormalizeImage(string fullpath)
        {
            return Task.Run(() =>
            {
                using (var codec = SKCodec.Create(fullpath))
                {
                    float degrees = codec.EncodedOrigin == SKEncodedOrigin.RightTop ? 90
                        : codec.EncodedOrigin == SKEncodedOrigin.BottomRight ? 180
                        : codec.EncodedOrigin == SKEncodedOrigin.LeftBottom ? 270
                        : 0;
                    if (degrees == 0)
                    {
                        return fullpath;
                    }

                    // For 90 or 270 degrees, width and height swap: a 4000×3000 stored photo needs
                    // a 3000×4000 bitmap, while 180 keeps the size.
                    using (var photo = SKBitmap.Decode(codec))
                    using (var upright = degrees == 180 ? new SKBitmap(photo.Width, photo.Height) : new SKBitmap(photo.Height, photo.Width))
                    {
                        using (var canvas = new SKCanvas(upright))
                        {
                            // Rotates about the bitmap's centre and then shifts back by half the
                            // photo's size, so the two centres meet; with a 4000×3000 photo at 90
                            // degrees, the photo's centre (2000,1500) lands on (1500,2000).
                            canvas.Translate(upright.Width / 2f, upright.Height / 2f);
                            canvas.RotateDegrees(degrees);
                            canvas.Translate(-photo.Width / 2f, -photo.Height / 2f);
                            canvas.DrawBitmap(photo, 0, 0);
                        }

                        // The new file goes beside the original, e.g. a/IMG.png becomes
                        // a/IMG_upright.jpg, and File.Create overwrites any file already there.
                        var path = Path.Combine(Path.GetDirectoryName(fullpath), Path.GetFileNameWithoutExtension(fullpath) + "_upright.jpg");
                        using (var data = upright.Encode(SKEncodedImageFormat.Jpeg, 90))
                        using (var stream = File.Create(path))
                        {
                            data.SaveTo(stream);
                        }

                        return path;
                    }
                }
            });
        }
    }
}
