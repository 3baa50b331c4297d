using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Image clipped to rounded corners of BorderRadius; a negative radius, the default, clips it
    /// to a circle. BorderColor is left to the platform renderer.
    /// </summary>
    public class CircleImage : Image
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleImage), Color.Transparent);

        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(double), typeof(CircleImage), -1d,
                                    propertyChanged: (b, o, n) => ((CircleImage)b).UpdateClip());

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double BorderRadius
        {
            get => (double)GetValue(BorderRadiusProperty);
            set => SetValue(BorderRadiusProperty, value);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            UpdateClip();
        }

        private void UpdateClip()
        {
            // Before the first layout the size is unknown (-1).
            if (Width < 0)
            {
                return;
            }

            var radius = BorderRadius < 0 ? Math.Min(Width, Height) / 2 : BorderRadius;
            Clip = new RoundRectangleGeometry(new CornerRadius(radius), new Xamarin.Forms.Rectangle(0, 0, Width, Height));
        }
    }
}
