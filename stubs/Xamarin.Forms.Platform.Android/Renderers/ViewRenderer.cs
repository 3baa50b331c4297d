// Stands in for Xamarin.Forms.Platform.Android's ViewRenderer: a renderer around one native control.
using Android.Content;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        protected ViewRenderer() : base(Forms.Context)
        {
        }

        public TNativeView Control { get; private set; }

        protected override AView EffectControl => (AView)Control ?? this;

        /// <summary>
        /// Unlike Xamarin.Forms, this wires up no focus, enabled-state or background handling.
        /// </summary>
        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);

            Control = control;
            AddView(control);
        }
    }
}
