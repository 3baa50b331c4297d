// Stands in for Mono.Android's Android.Widget.TimePicker: an hour and minute, starting at the current time, that tell their listener when they change.
using System;
using Android.Content;

namespace Android.Widget
{
    public class TimePicker : FrameLayout
    {
        private int hour = DateTime.Now.Hour;
        private int minute = DateTime.Now.Minute;
        private IOnTimeChangedListener listener;

        public TimePicker(Context context)
            : base(context)
        {
        }

        public bool Is24HourView { get; private set; }

        /// <summary>
        /// Hour and Minute keep any value here, while Android's TimePicker constrains them to 0 to
        /// 23 and 0 to 59.
        /// </summary>
        public int Hour
        {
            get
            {
                return hour;
            }
            set
            {
                if (value != hour)
                {
                    hour = value;
                    listener?.OnTimeChanged(this, hour, minute);
                }
            }
        }

        public int Minute
        {
            get
            {
                return minute;
            }
            set
            {
                if (value != minute)
                {
                    minute = value;
                    listener?.OnTimeChanged(this, hour, minute);
                }
            }
        }

        public void SetIs24HourView(Java.Lang.Boolean is24HourView)
        {
            Is24HourView = is24HourView.BooleanValue();
        }

        public void SetOnTimeChangedListener(IOnTimeChangedListener onTimeChangedListener)
        {
            listener = onTimeChangedListener;
        }

        public interface IOnTimeChangedListener
        {
            void OnTimeChanged(TimePicker view, int hourOfDay, int minute);
        }
    }
}
