using Xamarin.Forms;

namespace App.Platform.Forms.Effects
{
    /// <summary>
    /// While attached, the platform effect stops the view from scrolling.
    /// </summary>
    public class DisableScrollEffect : RoutingEffect
    {
        public DisableScrollEffect() : base("ApplicationPlatform.DisableScrollEffect")
        {
        }
    }
}
