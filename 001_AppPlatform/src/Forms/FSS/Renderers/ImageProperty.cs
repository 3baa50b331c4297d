using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App.Platform.Forms.FSS.Renderers
{
    /// <summary>
    /// Puts a rendered image on an element's native view; the platform derives one class a kind
    /// of image (T) and knows its renderers.
    /// </summary>
    public abstract class ImageProperty<T>
    {
        private static readonly MethodInfo PlatformGetRenderer =
            Type.GetType("Xamarin.Forms.Platform.Android.Platform, Xamarin.Forms.Platform.Android")
                ?.GetMethod("GetRenderer", new[] { typeof(VisualElement) });

        public abstract void SetImageToNativeElement(VisualElement element, object nativeImage);

        protected abstract void ClearImageFromNativeElement(VisualElement element);

        /// <summary>
        /// Clears the image once the element has a renderer.
        /// </summary>
        public void Reset(VisualElement element)
        {
            WaitRenderer(element).ContinueWith(t =>
                Device.BeginInvokeOnMainThread(() => ClearImageFromNativeElement(element)));
        }

        /// <summary>
        /// Completes when the platform has made the element's renderer, or after five seconds.
        /// </summary>
        public async Task WaitRenderer(VisualElement element)
        {
            for (var i = 0; i < 100 && GetRenderer(element) == null; i++)
                await Task.Delay(50);
        }

        protected object GetRenderer(VisualElement element) => PlatformGetRenderer?.Invoke(null, new object[] { element });
    }
}
