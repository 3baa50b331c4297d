// Stands in for Xamarin.Forms.Platform.Android's VisualElementRenderer: the native view group of an
// element. It follows the element's properties and hosts the element's platform effects.
using System.ComponentModel;
using Android.Content;
using Android.Views;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class VisualElementRenderer<TElement> : ViewGroup, IVisualElementRenderer, IEffectControlProvider
        where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public AView View => this;

        public ViewGroup ViewGroup => this;

        /// <summary>
        /// The view that effects act on: the native control where there is one.
        /// </summary>
        protected virtual AView EffectControl => this;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;

            Element = (TElement)element;
            Element.PropertyChanged += OnElementPropertyChanged;

            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, Element));

            Platform.SetRenderer(element, this);
            ((IElementController)element).EffectControlProvider = this;
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        void IEffectControlProvider.RegisterEffect(Effect effect)
        {
            if (effect is PlatformEffect platformEffect)
            {
                platformEffect.SetContainer(this);
                platformEffect.SetControl(EffectControl);
            }
        }
    }
}
