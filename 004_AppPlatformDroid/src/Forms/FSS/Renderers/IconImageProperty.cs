/*
 * Android side of ImageProperty for IIcon values, which puts decoded icon bytes onto, or clears
 * them from, the native view behind a Forms element. The element's renderer decides the target: a
 * button's background, an image view's picture, or a fast image renderer that is itself the image
 * view.
 */
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using App.Platform.Forms.FSS.Renderers;
using App.Platform.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace App.Platform.Droid.Forms.FSS.Renderers
{
    [Provides(typeof(ImageProperty<IIcon>), Singleton = true)]
    public class IconImageProperty : ImageProperty<IIcon>
    {
        public override void SetImageToNativeElement(VisualElement element, object nativeImage)
        {
            System.Diagnostics.Debug.WriteLine($"[{this}] Change BackgroundImage of " +
                                               $"{element}");

            var visualElementRenderer = GetRenderer(element) as IVisualElementRenderer;

            // With no renderer or no image bytes, only a log line is written and the view is left
            // untouched.
            if (visualElementRenderer == null ||
                nativeImage == null)
            {
                System.Diagnostics.Debug.WriteLine($"[{this}] Renderer missing!");

                return;
            }

            // nativeImage must be a byte array in a format BitmapFactory decodes, such as PNG or
            // JPEG; any other object type fails the cast.
            var bytes = (byte[]) nativeImage;
            var drawable = new BitmapDrawable(Android.App.Application.Context.Resources,
                                              BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length));

            // This is the Xamarin ButtonRenderer, which the app's own button renderer extends, so
            // both match here.
            if (visualElementRenderer is ButtonRenderer)
            {
                if ((visualElementRenderer as ButtonRenderer).Control == null)
                {
                    return;
                }

                (visualElementRenderer as ButtonRenderer).Control.Background = drawable;
            }

            // These type checks are separate ifs rather than else-ifs, so each one that matches
            // applies the drawable. A null Control returns before the later checks run.
            if (visualElementRenderer is ImageRenderer)
            {
                if ((visualElementRenderer as ImageRenderer).Control == null)
                {
                    return;
                }

                (visualElementRenderer as ImageRenderer).Control.SetImageDrawable(drawable);
            }

            // The fast image renderer is matched by its full type name. Since it is itself an
            // ImageView, it is cast and given the drawable directly.
            if (visualElementRenderer.GetType().ToString() == "Xamarin.Forms.Platform.Android.FastRenderers.ImageRenderer")
            {
                (visualElementRenderer as Android.Widget.ImageView).SetImageDrawable(drawable);
            }
        }

        protected override void ClearImageFromNativeElement(VisualElement element)
        {
            System.Diagnostics.Debug.WriteLine($"[{this}] Clear BackgroundImage of " +
                                               $"{element}");

            var visualElementRenderer = GetRenderer(element) as IVisualElementRenderer;

            if (visualElementRenderer == null)
            {
                System.Diagnostics.Debug.WriteLine($"[{this}] Renderer missing!");

                return;
            }

            if (visualElementRenderer is ButtonRenderer)
            {
                if ((visualElementRenderer as ButtonRenderer).Control == null)
                {
                    return;
                }

                (visualElementRenderer as ButtonRenderer).Control.Background = null;
            }

            if (visualElementRenderer is ImageRenderer)
            {
                if ((visualElementRenderer as ImageRenderer).Control == null)
                {
                    return;
                }

                (visualElementRenderer as ImageRenderer).Control.SetImageDrawable(
                    new ColorDrawable(Android.Graphics.Color.Transparent));
            }
        }
    }
}
