using System;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// Form cell: a caption above a date picker whose date is bound two-way through Date; an
    /// unset date shows today until the member picks one.
    /// </summary>
    public class DatePickerCell : ViewCell
    {
        public static readonly BindableProperty DateProperty = BindableProperty.Create(
            nameof(Date), typeof(DateTime?), typeof(DatePickerCell), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((DatePickerCell)bindable).ShowDate((DateTime?)newValue));

        private bool _showingDate;

        public Label TitleLabel { get; set; }

        public DatePicker ValuePicker { get; set; }

        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public string Label
        {
            get => TitleLabel.Text;
            set
            {
                TitleLabel.Text = value;
                ValuePicker.ClassId = value;
            }
        }

        public string DateFormat
        {
            get => ValuePicker.Format;
            set => ValuePicker.Format = value;
        }

        private void ShowDate(DateTime? date)
        {
            _showingDate = true;
            ValuePicker.Date = date ?? DateTime.Today;
            _showingDate = false;
        }

        protected override void SetupUI()
        {
            TitleLabel = new Label { StyleClass = new[] { "DatePickerCellStackLayoutLabel" } };
            ValuePicker = new DatePicker { StyleClass = new[] { "DatePickerCellStackLayoutDatePicker" } };
            ValuePicker.DateSelected += (sender, e) =>
            {
                // Showing a bound date is not a pick, so it does not write back.
                if (!_showingDate)
                    Date = e.NewDate;
            };

            View = new StackLayout
            {
                StyleClass = new[] { "DatePickerCellStackLayout" },
                Children = { TitleLabel, ValuePicker }
            };
        }
    }
}
