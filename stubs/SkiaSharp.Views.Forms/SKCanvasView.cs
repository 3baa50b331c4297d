// Stands in for SkiaSharp.Views.Forms' SKCanvasView: paints onto a SkiaSharp surface of the view's size.
using System;
using SkiaSharp;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Paints now, as the platform does on its next frame: the surface has the laid-out size,
        /// or the requested size before any layout. A view with no size is not painted.
        /// </summary>
        public void InvalidateSurface()
        {
            var width = (int)Math.Round(Width > 0 ? Width : WidthRequest);
            var height = (int)Math.Round(Height > 0 ? Height : HeightRequest);
            if (width <= 0 || height <= 0)
            {
                return;
            }

            var info = new SKImageInfo(width, height);
            using (var surface = SKSurface.Create(info))
            {
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }
}
