using System;
using Android.Graphics;
using Xamarin.Forms.Platform.Android;
using FormsColor = Xamarin.Forms.Color;

namespace App.Platform.Droid.Utils
{
    /// <summary>
    /// Clips a view's drawing to a rounded rectangle and strokes that outline with the border
    /// colour, casting the shadow from it. Sizes are in pixels, radius and widths in dp.
    /// </summary>
    public class ClippingTools
    {
        private readonly Path clipPath = new Path();
        private readonly Paint outlinePaint = new Paint { AntiAlias = true };

        private static float Density => Android.App.Application.Context.Resources.DisplayMetrics.Density;

        public void UpdateClipping(int width, int height, float radius)
        {
            clipPath.Reset();
            clipPath.AddRoundRect(new RectF(0, 0, width, height), radius * Density, radius * Density, Path.Direction.Cw);
        }

        /// <summary>
        /// The shadow's colour takes the opacity as its alpha.
        /// </summary>
        public void UpdateOutline(FormsColor borderColor, float borderWidth, FormsColor shadowColor, float shadowOpacity, float shadowRadius)
        {
            outlinePaint.SetStyle(Paint.Style.Stroke);
            outlinePaint.Color = borderColor.ToAndroid();
            outlinePaint.StrokeWidth = borderWidth * Density;
            outlinePaint.SetShadowLayer(shadowRadius * Density, 0, 0, shadowColor.MultiplyAlpha(shadowOpacity).ToAndroid());
        }

        /// <summary>
        /// draw paints the view inside the clip; the outline goes on top, outside the clip.
        /// </summary>
        public void Draw(Canvas canvas, Action<Canvas> draw)
        {
            int saved = canvas.Save();
            canvas.ClipPath(clipPath);
            draw(canvas);
            canvas.RestoreToCount(saved);

            if (outlinePaint.StrokeWidth > 0)
            {
                canvas.DrawPath(clipPath, outlinePaint);
            }
        }
    }
}
