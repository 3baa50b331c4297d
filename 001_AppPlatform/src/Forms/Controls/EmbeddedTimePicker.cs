using System;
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

        public static readonly BindableProperty MinimumTimeProperty =
            BindableProperty.Create(nameof(MinimumTime), typeof(TimeSpan), typeof(EmbeddedTimePicker), TimeSpan.Zero);

        public static readonly BindableProperty MaximumTimeProperty =
            BindableProperty.Create(nameof(MaximumTime), typeof(TimeSpan), typeof(EmbeddedTimePicker), new TimeSpan(23, 59, 59));

        public TimeSpan MinimumTime
        {
            get => (TimeSpan)GetValue(MinimumTimeProperty);
            set => SetValue(MinimumTimeProperty, value);
        }

        public TimeSpan MaximumTime
        {
            get => (TimeSpan)GetValue(MaximumTimeProperty);
            set => SetValue(MaximumTimeProperty, value);
        }

        /// <summary>
        /// Keeps Time between MinimumTime and MaximumTime whenever one of them changes.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TimeProperty.PropertyName || propertyName == nameof(MinimumTime) || propertyName == nameof(MaximumTime))
            {
                if (Time < MinimumTime)
                {
                    Time = MinimumTime;
                }
                else if (Time > MaximumTime && MaximumTime >= MinimumTime)
                {
                    Time = MaximumTime;
                }
            }
        }
    }
}
