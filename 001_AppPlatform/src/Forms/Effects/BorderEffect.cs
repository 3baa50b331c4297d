using Xamarin.Forms;

namespace App.Platform.Forms.Effects
{
    /// <summary>
    /// Rounded, stroked background for a view; the platform effect draws it. The radius is in dp,
    /// the stroke width in pixels.
    /// </summary>
    public class BorderEffect : RoutingEffect
    {
        public BorderEffect() : base("ApplicationPlatform.BorderEffect")
        {
        }

        public Color BorderColor { get; set; }

        public float BorderRadius { get; set; }

        public float BorderWidth { get; set; }

        public bool HasShadow { get; set; }
    }
}
