using System;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Card entry form: the number in four groups of four digits, then expiry month, expiry year
    /// (two digits each) and CVC. Once subscribed, a full field moves the focus to the next one,
    /// and a full CVC field reports the card as filled in.
    /// </summary>
    public class CreditCardView : StackLayout
    {
        private readonly Entry[] _entries;

        public CreditCardView()
        {
            CardNumberEntry1 = CreateEntry("CardNumber1", "0000", 4);
            CardNumberEntry2 = CreateEntry("CardNumber2", "0000", 4);
            CardNumberEntry3 = CreateEntry("CardNumber3", "0000", 4);
            CardNumberEntry4 = CreateEntry("CardNumber4", "0000", 4);
            CardExpirationDateMonth = CreateEntry("CardExpirationMonth", "MM", 2);
            CardExpirationDateYear = CreateEntry("CardExpirationYear", "YY", 2);
            CardCVC = CreateEntry("CardCVC", "CVC", 3);
            _entries = new[]
            {
                CardNumberEntry1, CardNumberEntry2, CardNumberEntry3, CardNumberEntry4,
                CardExpirationDateMonth, CardExpirationDateYear, CardCVC
            };

            Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { CardNumberEntry1, CardNumberEntry2, CardNumberEntry3, CardNumberEntry4 }
            });
            Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { CardExpirationDateMonth, new Label { Text = "/" }, CardExpirationDateYear, CardCVC }
            });
        }

        public Entry CardNumberEntry1 { get; }

        public Entry CardNumberEntry2 { get; }

        public Entry CardNumberEntry3 { get; }

        public Entry CardNumberEntry4 { get; }

        public Entry CardExpirationDateMonth { get; }

        public Entry CardExpirationDateYear { get; }

        public Entry CardCVC { get; }

        public Action CardInfoFilled { get; set; }

        /// <summary>
        /// Shows a stored card by its last digits; the fields can no longer be edited.
        /// </summary>
        public void ShowSavedCreditCard(string lastDigits)
        {
            CardNumberEntry1.Text = "****";
            CardNumberEntry2.Text = "****";
            CardNumberEntry3.Text = "****";
            CardNumberEntry4.Text = lastDigits;
            foreach (var entry in _entries)
            {
                entry.IsEnabled = false;
            }
        }

        /// <summary>
        /// Subscribes the fields to move on when full. Calling it again does not subscribe twice.
        /// </summary>
        public void InitBillingEntriesSubscriptions()
        {
            foreach (var entry in _entries)
            {
                entry.TextChanged -= OnEntryTextChanged;
                entry.TextChanged += OnEntryTextChanged;
            }
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            if ((e.NewTextValue ?? string.Empty).Length < entry.MaxLength)
            {
                return;
            }

            var next = Array.IndexOf(_entries, entry) + 1;
            if (next < _entries.Length)
            {
                _entries[next].Focus();
            }
            else
            {
                CardInfoFilled?.Invoke();
            }
        }

        private static Entry CreateEntry(string automationId, string placeholder, int length)
        {
            return new Entry
            {
                AutomationId = automationId,
                Placeholder = placeholder,
                MaxLength = length,
                Keyboard = Keyboard.Numeric,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }
    }
}
