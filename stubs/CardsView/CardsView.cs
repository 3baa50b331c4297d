// Stands in for CardsView's PanCardView.CardsView: shows the current item's card, built from ItemTemplate.
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace PanCardView
{
    public class CardsView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(CardsView), null, propertyChanged: OnItemsChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(CardsView), null, propertyChanged: OnItemsChanged);

        public static readonly BindableProperty IsCyclicalProperty = BindableProperty.Create(
            nameof(IsCyclical), typeof(bool), typeof(CardsView), false);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public bool IsCyclical
        {
            get => (bool)GetValue(IsCyclicalProperty);
            set => SetValue(IsCyclicalProperty, value);
        }

        private static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (CardsView)bindable;
            var item = view.ItemsSource?.Cast<object>().FirstOrDefault();
            if (item == null || view.ItemTemplate == null)
            {
                view.Content = null;
                return;
            }

            var card = (View)view.ItemTemplate.CreateContent();
            card.BindingContext = item;
            view.Content = card;
        }
    }
}
