/*
 * Effect that sets the current activity's orientation while it is attached to an element. On
 * attach it applies the orientations of the element's OrientationEffect, and on detach it restores
 * the application's supported orientations.
 */
using System.Linq;
using App.Platform.Droid.Utils;
using App.Platform.Forms.Effects;
using App.Platform.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly:
    ExportEffect(typeof(App.Platform.Droid.Effects.AndroidOrientationEffect),
                 nameof(OrientationEffect))]

namespace App.Platform.Droid.Effects
{
    public class AndroidOrientationEffect : PlatformEffect
    {
        /// <summary>
        /// Kept from attach so that detach resets the same activity.
        /// </summary>
        private global::Android.App.Activity _activity;

        protected override void OnAttached()
        {
            _activity = Xamarin.Essentials.Platform.CurrentActivity;
            var orientationEffect =
                Element.Effects.FirstOrDefault(x =>
                                                   x is
                                                       OrientationEffect) as
                    OrientationEffect;
            // If the element has no OrientationEffect, attach changes nothing, yet detach still
            // resets the orientation.
            if (orientationEffect != null)
            {
                _activity.RequestedOrientation = orientationEffect.Orientations.ToNative();
            }
        }

        protected override void OnDetached()
        {
            _activity.RequestedOrientation =
                Resolver.Resolve<App.Platform.Forms.Application>().SupportedIntefaceOrientations.ToNative();
        }
    }
}
