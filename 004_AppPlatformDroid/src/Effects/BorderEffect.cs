/*
 * Effect that gives a view a rounded, bordered background built from its Forms BorderEffect
 * settings and the element's background colour, with an optional shadow. Exceptions during attach
 * or detach are caught and ignored.
 */
using System;
using System.Linq;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Effects;
using App.Platform.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;
using AView = Android.Views.View;
using AGradientDrawable = Android.Graphics.Drawables.GradientDrawable;

[assembly: ResolutionGroupName("ApplicationPlatform")]
[assembly: ExportEffect(typeof(App.Platform.Droid.Effects.BorderEffect),
                        nameof(App.Platform.Droid.Effects.BorderEffect))]

namespace App.Platform.Droid.Effects
{
    public class BorderEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            try
            {
                var dips = Android.App.Application.Context.Resources.DisplayMetrics.Density;
                var formsBorderEffect =
                    (App.Platform.Forms.Effects.BorderEffect) Element.Effects.FirstOrDefault(e =>
                                                                                e is
                                                                                    App.Platform.Forms.Effects
                                                                                         .BorderEffect);

                // The fill reuses the element's own BackgroundColor because the new drawable
                // replaces the view's background.
                var backgroundColor = (Element as VisualElement).BackgroundColor;

                if (formsBorderEffect != null)
                {
                    var gradientDrawable = new AGradientDrawable();
                    gradientDrawable.SetShape(Android.Graphics.Drawables.ShapeType.Rectangle);
                    gradientDrawable.SetColor(backgroundColor.ToAndroid());
                    // The radius is scaled to pixels, for example 8 at density 2.625 gives 21 px.
                    // BorderWidth is cast to int and used as pixels as it stands.
                    gradientDrawable.SetCornerRadius(formsBorderEffect.BorderRadius * dips);
                    gradientDrawable.SetStroke((int) formsBorderEffect.BorderWidth,
                                               formsBorderEffect.BorderColor.ToAndroid());

                    // Prefers the native control and falls back to the container view when the
                    // element has no separate control.
                    var nativeView = this.Control != null ? this.Control : this.Container;
                    if (nativeView != null)
                    {
                        // Clipping to the outline keeps content inside the rounded corners.
                        nativeView.ClipToOutline = true;
                        nativeView.SetBackground(gradientDrawable);

                        if (formsBorderEffect.HasShadow)
                        {
                            // An elevation of 16 units in pixels, for example 48 at density 3.
                            nativeView.Elevation = 16f * dips;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void OnDetached()
        {
            try
            {
                // Sets the container's outline to follow its background; errors here are ignored,
                // as in attach.
                Container.OutlineProvider = Android.Views.ViewOutlineProvider.Background;
            }
            catch
            {
            }
        }
    }
}
