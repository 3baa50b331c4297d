using Xamarin.Forms;

namespace App.Platform.Forms.Effects
{
    /// <summary>
    /// Makes the native control's background transparent.
    /// </summary>
    public class TransparentBackgroundEffect : RoutingEffect
    {
        public TransparentBackgroundEffect() : base("ApplicationPlatform.TransparentBackgroundEffect")
        {
        }
    }
}
