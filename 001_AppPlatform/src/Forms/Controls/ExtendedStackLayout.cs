/*
 * Stack layout with bindable settings for a border, rounded corners and a shadow, which it only
 * stores for a platform renderer to draw. Its defaults, transparent colors and zero for every
 * number, leave the layout looking like a plain stack layout until they are set.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Stack layout with rounded corners, a border and a shadow, which the platform renderer
    /// draws.
    /// </summary>
    public class ExtendedStackLayout : StackLayout
    {
        /// <summary>
        /// Transparent by default, so a width alone gives no visible border.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ExtendedStackLayout), Color.Transparent);

        /// <summary>
        /// Zero by default; no range is checked here, so negative values pass to the renderer
        /// unchanged.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(ExtendedStackLayout), 0d);

        /// <summary>
        /// Corner radius of the border and background, zero for square corners; it is not limited
        /// to half the layout's size here.
        /// </summary>
        public static readonly BindableProperty BorderRadiusProperty =
            BindableProperty.Create(nameof(BorderRadius), typeof(double), typeof(ExtendedStackLayout), 0d);

        /// <summary>
        /// Transparent by default, so a shadow needs a color as well as opacity and radius.
        /// </summary>
        public static readonly BindableProperty ShadowColorProperty =
            BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(ExtendedStackLayout), Color.Transparent);

        /// <summary>
        /// Zero by default; nothing here keeps it between 0 and 1.
        /// </summary>
        public static readonly BindableProperty ShadowOpacityProperty =
            BindableProperty.Create(nameof(ShadowOpacity), typeof(double), typeof(ExtendedStackLayout), 0d);

        /// <summary>
        /// Zero by default; like the other numbers it reaches the renderer as set.
        /// </summary>
        public static readonly BindableProperty ShadowRadiusProperty =
            BindableProperty.Create(nameof(ShadowRadius), typeof(double), typeof(ExtendedStackLayout), 0d);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public double BorderRadius
        {
            get => (double)GetValue(BorderRadiusProperty);
            set => SetValue(BorderRadiusProperty, value);
        }

        public Color ShadowColor
        {
            get => (Color)GetValue(ShadowColorProperty);
            set => SetValue(ShadowColorProperty, value);
        }

        public double ShadowOpacity
        {
            get => (double)GetValue(ShadowOpacityProperty);
            set => SetValue(ShadowOpacityProperty, value);
        }

        public double ShadowRadius
        {
            get => (double)GetValue(ShadowRadiusProperty);
            set => SetValue(ShadowRadiusProperty, value);
        }
    }
}
