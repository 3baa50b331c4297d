// Stands in for Xamarin.Forms.Platform.Android's extension methods and ResourceManager that the
// project's renderers call.
using Android.Content;
using Android.Graphics.Drawables;
using ViewGroup = Android.Views.ViewGroup;
using AColor = Android.Graphics.Color;

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color color)
            => new AColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }

    public static class ViewExtensions
    {
        public static void RemoveFromParent(this global::Android.Views.View view)
            => (view.Parent as ViewGroup)?.RemoveView(view);
    }

    public static class ResourceManager
    {
        /// <summary>
        /// The drawable of that name in the app's resources, or null; no drawable files ship here.
        /// </summary>
        public static Drawable GetDrawable(Context context, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            var id = context.Resources.GetIdentifier(name, "drawable", context.PackageName);
            return id == 0 ? null : new ColorDrawable(AColor.Transparent);
        }
    }
}
