// Stands in for Xamarin.Forms.Platform.Android's IVisualElementRenderer: the native side of an element.
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }
}
