// Stands in for Mono.Android's Android.Graphics.Drawables.GradientDrawable: a filled, stroked and rounded shape, kept as set.
namespace Android.Graphics.Drawables
{
    /// <summary>
    /// The setters only store their values: unlike Android's, this stub neither draws the shape nor
    /// invalidates itself.
    /// </summary>
    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }

        public Color Color { get; private set; }

        public float CornerRadius { get; private set; }

        public int StrokeWidth { get; private set; }

        public Color StrokeColor { get; private set; }

        public void SetShape(ShapeType shape)
        {
            Shape = shape;
        }

        public void SetColor(Color argb)
        {
            Color = argb;
        }

        public void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }
    }
}
