/*
 * Styles the native text field of an ExtendedEntry: it centres the text vertically, converts
 * padding from dp to pixels, sets text alignment from XAlign, and draws a border as a
 * GradientDrawable with an optional stroke, a fill colour and a corner radius. Setup runs once
 * both the element and the native control exist, and OnElementPropertyChanged reapplies only the
 * part whose property changed. SetBorder moves the element's background colour into the drawable
 * and keeps it in backgroundColor, so later border updates still use that fill after the element
 * itself has been made transparent.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Platform.Forms.Controls;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(App.Platform.Forms.Controls.ExtendedEntry), typeof(App.Platform.Droid.CustomRenderers.ExtendedEntryRenderer))]

namespace App.Platform.Droid.CustomRenderers
{
    public class ExtendedEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// The fill colour used by SetBorder; it stays Transparent until the element has had a
        /// background that is not transparent.
        /// </summary>
        private Xamarin.Forms.Color backgroundColor = Xamarin.Forms.Color.Transparent;

        public ExtendedEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
            {
                return;
            }

            if (this.Control != null)
            {
                Control.Gravity = GravityFlags.CenterVertical;
                SetPadding();
                SetBorder();
                ApplyTextAlignment();
            }
        }

        protected void ApplyTextAlignment()
        {
            if (this.Element is ExtendedEntry ee)
            {
                // Start maps to TextStart, End maps to TextEnd, and any other value, such as
                // Center, maps to Center.
                this.Control.TextAlignment = ee.XAlign == Xamarin.Forms.TextAlignment.Start ? Android.Views.TextAlignment.TextStart : ee.XAlign == Xamarin.Forms.TextAlignment.End ? Android.Views.TextAlignment.TextEnd : Android.Views.TextAlignment.Center;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ExtendedEntry.XAlignProperty.PropertyName)
            {
                ApplyTextAlignment();
            }

            if (e.PropertyName == ExtendedEntry.HasBorderProperty.PropertyName ||
                e.PropertyName == ExtendedEntry.BorderColorProperty.PropertyName ||
                e.PropertyName == ExtendedEntry.CornerRadiusProperty.PropertyName)
            {
                SetBorder();
            }

            if (e.PropertyName == "Padding")
            {
                SetPadding();
            }
        }

        private void SetBorder()
        {
            if (this.Element is ExtendedEntry ee)
            {
                // Density is pixels per dp, so the stroke is 1 dp wide; on a screen with density
                // 3.0 that is 3 px.
                float dp = Context.Resources.DisplayMetrics.Density;
                var gd = new GradientDrawable();
                if (ee.HasBorder)
                {
                    // If BorderColor is null, GetValueOrDefault supplies the default Color value.
                    gd.SetStroke((int)dp, ee.BorderColor.GetValueOrDefault().ToAndroid());
                }

                // The drawable carries the element's background, after which the element's own
                // background is set to transparent so it does not paint over the rounded shape.
                // Calling this again reuses the colour kept from the earlier call.
                if (ee.BackgroundColor != Xamarin.Forms.Color.Transparent)
                {
                    backgroundColor = ee.BackgroundColor;
                }

                gd.SetColor(backgroundColor.ToAndroid());
                // CornerRadius is given in dp, so a radius of 8 on a screen with density 2.0
                // becomes 16 px.
                gd.SetCornerRadius(ee.CornerRadius * dp);
                // BackgroundColor is not one of the properties that trigger SetBorder in
                // OnElementPropertyChanged, so this change does not call it again.
                ee.BackgroundColor = Xamarin.Forms.Color.Transparent;
                Control.Background = gd;
            }
        }

        private void SetPadding()
        {
            if (Control == null || Element == null)
            {
                return;
            }

            // The cast expects an ExtendedEntry. Each side is scaled by density and truncated, so
            // 10.5 dp at 2.0 gives 21 px and 10.3 dp at 1.5 gives 15 px.
            var entry = (ExtendedEntry)Element;

            float dp = Context.Resources.DisplayMetrics.Density;
            int left = (int)(entry.Padding.Left * dp);
            int top = (int)(entry.Padding.Top * dp);
            int right = (int)(entry.Padding.Right * dp);
            int bottom = (int)(entry.Padding.Bottom * dp);
            Control.SetPadding(left, top, right, bottom);
        }

        private void SetBackground()
        {
            this.Control?.SetBackgroundColor(this.Element.BackgroundColor.ToAndroid());
        }
    }
}
