using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Time picker shown in place, in 24-hour form, by its platform renderer.
    /// </summary>
    public class EmbeddedTimePicker : TimePicker
    {
        public static readonly BindableProperty MinuteIntervalProperty =
            BindableProperty.Create(nameof(MinuteInterval), typeof(int), typeof(EmbeddedTimePicker), 1);

        /// <summary>
        /// Step between the minutes offered; the platform may offer every minute.
        /// </summary>
        public int MinuteInterval
        {
            get => (int)GetValue(MinuteIntervalProperty);
            set => SetValue(MinuteIntervalProperty, value);
        }
    }
}
