using System.Linq;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls.PickerView
{
    /// <summary>
    /// Picker shown in place as a list of its items; tapping an item selects it. SelectedIndex may
    /// be set before the items: it is applied when ItemsSource is set.
    /// </summary>
    public class EmbeddedPicker : Xamarin.Forms.ListView
    {
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(EmbeddedPicker), Device.GetNamedSize(NamedSize.Default, typeof(Label)));

        private int _selectedIndex = -1;

        public EmbeddedPicker()
        {
            ItemTemplate = new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, ".");
                label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
                return new Xamarin.Forms.ViewCell { View = label };
            });
            ItemSelected += (sender, e) => _selectedIndex = e.SelectedItemIndex;
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == ItemsSourceProperty.PropertyName)
                {
                    SelectedIndex = _selectedIndex;
                }
            };
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// Index of the selected item, or -1 for none.
        /// </summary>
        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                SelectedItem = ItemsSource?.Cast<object>().ElementAtOrDefault(value);
            }
        }
    }
}
