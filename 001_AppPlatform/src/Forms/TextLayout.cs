using System;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace App.Platform.Forms
{
    /// <summary>
    /// Attached flag that shows label text and entry placeholders in upper case, using the current
    /// culture.
    /// </summary>
    public class TextLayout
    {
        public static readonly BindableProperty ToUpperProperty =
            BindableProperty.CreateAttached(propertyName: "ToUpper", returnType: typeof(bool), declaringType: typeof(TextLayout), defaultValue: false, defaultBindingMode: BindingMode.OneWay, propertyChanged: OnToUpperChanged);

        public static bool GetToUpper(BindableObject view) => (bool)view.GetValue(ToUpperProperty);

        public static void SetToUpper(BindableObject view, object value) => view.SetValue(ToUpperProperty, value);

        /// <summary>
        /// Labels hook PropertyChanged, so their text is upper-cased again whenever a property
        /// changes; turning the flag off unhooks them. Entries are converted once, when the flag is
        /// set.
        /// </summary>
        private static void OnToUpperChanged(BindableObject view, object oldValue, object newValue)
        {
            if (view is Label label)
            {
                if ((bool)newValue)
                {
                    label.PropertyChanged += OnLabelPropertyChanged;
                }
                else
                {
                    label.PropertyChanged -= OnLabelPropertyChanged;
                }
            }
            else if (view is Entry entry)
            {
                var upperPlaceholder = entry.Placeholder?.ToUpper();
                if (!string.IsNullOrEmpty(upperPlaceholder) && entry.Placeholder != upperPlaceholder)
                {
                    entry.Placeholder = entry.Placeholder.ToUpper();
                }
            }
        }

        private static void OnLabelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            var label = sender as Label;
            if (label != null)
            {
                // Writing Text raises the change event again. Comparing first stops the repetition
                // once the text is already upper case.
                if (!string.IsNullOrEmpty(label.Text?.ToUpper()) && label.Text != label.Text?.ToUpper())
                {
                    label.Text = label.Text?.ToUpper();
                }
            }
        }
    }
}
