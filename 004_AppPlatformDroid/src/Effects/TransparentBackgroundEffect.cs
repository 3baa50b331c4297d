/*
 * Effect that makes the native control's background transparent on attach and leaves it that way
 * on detach.
 */
using Android.Graphics;
using App.Platform.Forms.Effects;
using System;
using App.Platform.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly:
    ExportEffect(typeof(App.Platform.Droid.Effects.TransparentBackgroundEffect),
                 nameof(App.Platform.Droid.Effects.TransparentBackgroundEffect))]

namespace App.Platform.Droid.Effects
{
    public class TransparentBackgroundEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                // A missing control throws here and the exception is ignored, so the effect then
                // has no result.
                this.Control.SetBackgroundColor(Android.Graphics.Color.Transparent);
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDetached()
        {
        }
    }
}
