/*
 * Renders an SVG image, given as a string or as raw bytes, to a platform object that is sized,
 * padded and optionally tinted.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.FSS
{
    public interface ISvgImageProvider
    {
        object Render(string image, Aspect aspect, Size size, Thickness padding, Thickness ninePatchSides, Color? tintColor);
        object Render(byte[] image, Aspect aspect, Size size, Thickness padding, Thickness ninePatchSides, Color? tintColor);
    }
}
