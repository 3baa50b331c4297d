// Stands in for Mono.Android's Android.Widget.SeekBar: a progress value from 0 to Max that tells its listener when it changes.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class SeekBar : View
    {
        private int progress;
        private IOnSeekBarChangeListener listener;

        public SeekBar(Context context)
            : base(context)
        {
        }

        public int Max { get; set; } = 100;

        /// <summary>
        /// Kept within 0 and Max; a change is reported as not made by the user.
        /// </summary>
        public int Progress
        {
            get
            {
                return progress;
            }
            set
            {
                int clamped = Math.Clamp(value, 0, Max);
                if (clamped == progress)
                {
                    return;
                }

                progress = clamped;
                listener?.OnProgressChanged(this, progress, false);
            }
        }

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l)
        {
            listener = l;
        }

        public interface IOnSeekBarChangeListener
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);

            void OnStartTrackingTouch(SeekBar seekBar);

            void OnStopTrackingTouch(SeekBar seekBar);
        }
    }
}
