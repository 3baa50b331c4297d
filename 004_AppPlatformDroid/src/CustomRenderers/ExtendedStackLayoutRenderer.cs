/*
 * Draws an ExtendedStackLayout with rounded corners, a border and a shadow by handing the work to
 * a ClippingTools instance. When the size, the layout, or a border, shadow or radius property
 * changes, UpdateClippingPath rebuilds the clip from the current width, height and radius and the
 * outline from the border and shadow values. Invalidate then asks for a redraw, and Draw passes
 * base.Draw to ClippingTools as the callback that paints the layout itself.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using App.Platform.Droid.Utils;
using App.Platform.Forms.Controls;
using System.ComponentModel;
using Xamarin.Forms.Platform.Android;
using Canvas = Android.Graphics.Canvas;

[assembly: Xamarin.Forms.ExportRenderer(typeof(App.Platform.Forms.Controls.ExtendedStackLayout), typeof(App.Platform.Droid.CustomRenderers.ExtendedStackLayoutRenderer))]

namespace App.Platform.Droid.CustomRenderers
{
    public class ExtendedStackLayoutRenderer : VisualElementRenderer<ExtendedStackLayout>
    {
        /// <summary>
        /// Holds the clip and outline state that UpdateClippingPath writes and Draw reads; each
        /// renderer has its own instance.
        /// </summary>
        protected ClippingTools clippingTools = new ClippingTools();

        public ExtendedStackLayoutRenderer(Context context) : base(context)
        {
        }

        public ExtendedStackLayout ExtendedStackLayout
        {
            get
            {
                return this.Element;
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ExtendedStackLayout> e)
        {
            base.OnElementChanged(e);

            this.ApplyShadowSettings();
            this.ApplyBorderSettings();
            this.ApplyCornerRadius();
        }

        protected void UpdateClippingPath()
        {
            // Width and Height are the renderer's current pixel size, which is 0 before the first
            // layout. The element's double values are cast to float.
            clippingTools.UpdateClipping(Width, Height, (float)Element.BorderRadius);
            clippingTools.UpdateOutline(Element.BorderColor, (float)Element.BorderWidth, Element.ShadowColor, (float)Element.ShadowOpacity, (float)Element.ShadowRadius);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // A new size needs a new clip path, because the path is built from Width and Height.
            this.UpdateClippingPath();
            this.Invalidate();
        }

        public override void Draw(Canvas canvas)
        {
            clippingTools.Draw(canvas, base.Draw);
        }

        /// <summary>
        /// All three Apply methods use the same guards and rebuild the whole clip and outline, so
        /// any one of them refreshes every setting. A null ViewGroup means there is no native view
        /// yet, and a null element means none is attached.
        /// </summary>
        protected void ApplyCornerRadius()
        {
            if (ViewGroup == null)
            {
                return;
            }

            if (ExtendedStackLayout == null)
            {
                return;
            }

            UpdateClippingPath();
            this.Invalidate();
        }

        protected void ApplyShadowSettings()
        {
            if (ViewGroup == null)
            {
                return;
            }

            if (ExtendedStackLayout == null)
            {
                return;
            }

            UpdateClippingPath();
            this.Invalidate();
        }

        protected void ApplyBorderSettings()
        {
            if (ViewGroup == null)
            {
                return;
            }

            if (ExtendedStackLayout == null)
            {
                return;
            }

            UpdateClippingPath();
            this.Invalidate();
        }

        /// <summary>
        /// Each group of properties leads to one Apply method, and each of them ends in the same
        /// full rebuild.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ExtendedStackLayout.BorderColorProperty.PropertyName ||
                e.PropertyName == ExtendedStackLayout.BorderWidthProperty.PropertyName)
            {
                ApplyBorderSettings();
            }

            if (e.PropertyName == ExtendedStackLayout.ShadowColorProperty.PropertyName ||
                e.PropertyName == ExtendedStackLayout.ShadowRadiusProperty.PropertyName ||
                e.PropertyName == ExtendedStackLayout.ShadowOpacityProperty.PropertyName)
            {
                ApplyShadowSettings();
            }

            if (e.PropertyName == ExtendedStackLayout.BorderRadiusProperty.PropertyName)
            {
                ApplyCornerRadius();
            }
        }

        /// <summary>
        /// The clip is rebuilt and invalidated after every layout pass, so it also follows changes
        /// that arrive through layout rather than through OnSizeChanged.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            ApplyShadowSettings();
        }
    }
}
