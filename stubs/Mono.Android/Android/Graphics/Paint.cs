// Stands in for Mono.Android's Android.Graphics.Paint: how shapes are drawn (colour, style, stroke, shadow), kept as set.
namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
        private Style style = Style.Fill;

        public bool AntiAlias { get; set; }

        public Color Color { get; set; } = Color.Black;

        public float StrokeWidth { get; set; }

        public float ShadowLayerRadius { get; private set; }

        public Color ShadowLayerColor { get; private set; }

        public Style GetStyle()
        {
            return style;
        }

        public void SetStyle(Style style)
        {
            this.style = style;
        }

        /// <summary>
        /// A radius of 0 removes the shadow, as on Android.
        /// </summary>
        public void SetShadowLayer(float radius, float dx, float dy, Color shadowColor)
        {
            ShadowLayerRadius = radius;
            ShadowLayerColor = shadowColor;
        }

        public sealed class Style : Java.Lang.Object
        {
            public static readonly Style Fill = new Style();

            public static readonly Style Stroke = new Style();

            public static readonly Style FillAndStroke = new Style();

            private Style()
            {
            }
        }
    }
}
