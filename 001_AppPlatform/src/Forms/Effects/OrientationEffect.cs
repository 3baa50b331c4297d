using Xamarin.Forms;

namespace App.Platform.Forms.Effects
{
    /// <summary>
    /// While attached, the platform effect locks the screen to Orientations.
    /// </summary>
    public class OrientationEffect : RoutingEffect
    {
        public OrientationEffect() : base("ApplicationPlatform.OrientationEffect")
        {
        }

        public InterfaceOrientations Orientations { get; set; }
    }
}
