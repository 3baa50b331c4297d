/*
 * Adds an attached FlowDirection property. Images are mirrored by rotating them 180 degrees about
 * the Y axis for RightToLeft and reset to 0 for any other direction. ContentPage, NavigationPage
 * and FlyoutPage get their own FlowDirection set, and other elements are ignored.
 */
using Xamarin.Forms;
using FlowDirection = Xamarin.Forms.FlowDirection;

namespace App.Platform.Forms
{
    public class RTLLayout
    {
        /// <summary>
        /// The property is typed object, but the change handler casts the new value to
        /// FlowDirection, so only FlowDirection values can be assigned.
        /// </summary>
        public static readonly BindableProperty FlowDirectionProperty =
             BindableProperty.CreateAttached(propertyName: "FlowDirection", returnType: typeof(object), declaringType: typeof(VisualElement), defaultValue: Xamarin.Forms.FlowDirection.MatchParent, defaultBindingMode: BindingMode.OneWay, propertyChanged: FlowDirectionPropertyChanged);

        public static object GetFlowDirection(BindableObject view) => view.GetValue(FlowDirectionProperty);

        public static void SetFlowDirection(BindableObject view, object value) => view.SetValue(FlowDirectionProperty, value);

        private static void FlowDirectionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var element = (VisualElement)bindable;
            if (element == null)
            {
                return;
            }

            var _flowDirection = (FlowDirection)newValue;

            if (element is Image image)
            {
                // Rotating about the Y axis mirrors the image horizontally.
                image.RotationY = _flowDirection == FlowDirection.RightToLeft ? 180 : 0;
            }
            else if (element is ContentPage contentPage)
            {
                contentPage.FlowDirection = _flowDirection;
            }
            else if (element is NavigationPage navigationPage)
            {
                navigationPage.FlowDirection = _flowDirection;
            }
            else if (element is FlyoutPage flyoutPage)
            {
                flyoutPage.FlowDirection = _flowDirection;
            }
        }
    }
}
