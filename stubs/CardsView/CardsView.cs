// Stands in for CardsView's PanCardView.CardsView: shows one item's card, built from ItemTemplate;
// a swipe to the left brings the next card.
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

        private int _index;

        public CardsView()
        {
            // Only a left swipe moves, and only to the next card, so there is no way back to an
            // earlier card, unlike CardsView, where panning right brings the previous one.
            GestureRecognizers.Add(new SwipeGestureRecognizer { Direction = SwipeDirection.Left, Command = new Command(() => Show(_index + 1)) });
        }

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
            ((CardsView)bindable).Show(0);
        }

        /// <summary>
        /// Past the last card, a cyclical view comes round to the first; any other keeps the last.
        /// </summary>
        private void Show(int index)
        {
            var items = ItemsSource?.Cast<object>().ToList();
            if (IsCyclical && items?.Count > 0)
                index %= items.Count;
            if (index > 0 && index >= items.Count)
                return;

            _index = index;
            if (index >= (items?.Count ?? 0) || ItemTemplate == null)
            {
                Content = null;
                return;
            }

            var card = (View)ItemTemplate.CreateContent();
            card.BindingContext = items[index];
            Content = card;
        }
    }
}
