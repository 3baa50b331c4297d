// Stands in for Xamarin.Forms.Platform.Android's Platform: which renderer an element has, and making
// one from the renderers the app exports.
using System;
using Android.Content;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached(
            "Renderer", typeof(IVisualElementRenderer), typeof(Platform), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (bindable is VisualElement element)
                    element.IsPlatformEnabled = newValue != null;
            });

        public static IVisualElementRenderer GetRenderer(VisualElement element)
            => (IVisualElementRenderer)element.GetValue(RendererProperty);

        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
            => element.SetValue(RendererProperty, renderer);

        /// <summary>
        /// Makes the exported renderer of the element's type (or of its nearest base type), or a
        /// plain one, and gives it the element.
        /// </summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var type = Registrar.Registered.GetHandlerTypeForObject(element);
            IVisualElementRenderer renderer = null;
            if (type != null && typeof(IVisualElementRenderer).IsAssignableFrom(type))
            {
                renderer = type.GetConstructor(new[] { typeof(Context) }) != null
                    ? (IVisualElementRenderer)Activator.CreateInstance(type, context)
                    : (IVisualElementRenderer)Activator.CreateInstance(type);
            }

            renderer ??= new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }
    }
}
