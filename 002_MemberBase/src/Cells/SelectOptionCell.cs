using System;
using System.Collections.Generic;
using System.Linq;
using App.Platform.Utils;
using Member.Base.ViewModels.Cells;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// Form cell for a value picked from a list: it shows the caption and the title of the option
    /// whose value is SelectedOption; a tap opens the list of options, and picking one sets
    /// SelectedOption to its value and goes back. Titles, descriptions and values are read from
    /// the options' properties that the *PropertyName members name (T's options are titled by the
    /// name selector when one is given).
    /// </summary>
    public class SelectOptionCell<T> : ViewCell where T : class
    {
        public static readonly BindableProperty SelectedOptionProperty = BindableProperty.Create(
            nameof(SelectedOption), typeof(object), typeof(SelectOptionCell<T>), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((SelectOptionCell<T>)bindable).UpdateValue());

        /// <summary>
        /// An option of a fixed list, such as the values of a nullable bool.
        /// </summary>
        public class GenericOption<TValue>
        {
            public string Title { get; set; }

            public TValue Value { get; set; }
        }

        private readonly INavigation _navigation;
        private readonly string _title;
        private readonly Func<T, string> _nameSelector;
        private IEnumerable<object> _optionList;
        private string _valuePropertyName;

        public Label TitleLabel { get; set; }

        public Label ValueLabel { get; set; }

        public string TitlePropertyName { get; set; }

        public string DescriptionPropertyName { get; set; }

        /// <summary>
        /// Setting it shows the option again, as initialisers may set the list first.
        /// </summary>
        public string ValuePropertyName
        {
            get => _valuePropertyName;
            set
            {
                _valuePropertyName = value;
                UpdateValue();
            }
        }

        public SelectOptionCell(INavigation navigation, string title = null, Func<T, string> nameSelector = null)
        {
            _navigation = navigation;
            _title = title;
            _nameSelector = nameSelector;
        }

        public string Label
        {
            get => TitleLabel.Text;
            set => TitleLabel.Text = value;
        }

        public IEnumerable<object> OptionList
        {
            get => _optionList;
            set
            {
                _optionList = value;
                UpdateValue();
            }
        }

        public object SelectedOption
        {
            get => GetValue(SelectedOptionProperty);
            set => SetValue(SelectedOptionProperty, value);
        }

        protected override void SetupUI()
        {
            TitleLabel = new Label { StyleClass = new[] { "SelectOptionCellStackLayoutLabel" } };
            ValueLabel = new Label { StyleClass = new[] { "SelectOptionCellStackLayoutValueLabel" } };

            View = new StackLayout
            {
                StyleClass = new[] { "SelectOptionCellStackLayout" },
                Children = { TitleLabel, ValueLabel, GetArrowImage() },
                GestureRecognizers = { new TapGestureRecognizer { Command = new Command(ShowOptions) } }
            };
        }

        protected async void ShowOptions()
        {
            var model = new SelectOptionCellViewModel(null, async option =>
            {
                SelectedOption = OptionValue(option);
                await _navigation.PopAsync();
            })
            {
                Title = _title ?? Label,
                OptionItems = OptionList?.ToList() ?? new List<object>()
            };

            var list = new ListView
            {
                ItemsSource = model.OptionItems,
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new TextCell();
                    cell.SetBinding(TextCell.TextProperty, TitlePropertyName ?? ".");
                    if (DescriptionPropertyName != null)
                        cell.SetBinding(TextCell.DetailProperty, DescriptionPropertyName);
                    return cell;
                })
            };
            list.ItemTapped += (sender, e) => model.SelectedItem = e.Item;

            await _navigation.PushAsync(new ContentPage { Title = model.Title, BindingContext = model, Content = list });
        }

        private object OptionValue(object option)
        {
            return ValuePropertyName == null ? option : Kvc.GetPropertyValue(option, ValuePropertyName);
        }

        private string OptionTitle(object option)
        {
            if (_nameSelector != null && option is T item)
                return _nameSelector(item);

            return (TitlePropertyName == null ? option : Kvc.GetPropertyValue(option, TitlePropertyName))?.ToString();
        }

        private void UpdateValue()
        {
            var selected = OptionList?.FirstOrDefault(option => Equals(OptionValue(option), SelectedOption));
            ValueLabel.Text = selected == null ? null : OptionTitle(selected);
        }
    }
}
