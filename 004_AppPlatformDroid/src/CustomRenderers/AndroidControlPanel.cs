/*
 * Builds a playback control bar from an inflated layout with two time labels and a seek bar, and
 * keeps it in step with playback while the user is not dragging. Update writes position and length
 * as mm:ss and the fraction as a 0–100 seek value. Starting a drag blocks Update and cancels the
 * hide timer, and releasing the thumb reports the chosen fraction through SetCurrentPercent.
 * HandleTouches switches visibility on each finger lift, StartAnimation hides the bar three
 * seconds after it is shown, and all three share _timer and _isHide.
 */
using Android.Content;
using Android.Widget;
using System;
using static Android.Widget.SeekBar;
using Android.Runtime;
using Xamarin.Forms;
using Android.Views;
using System.Threading;

namespace App.Platform.Droid.CustomRenderers
{
    public class AndroidControlPanel : LinearLayout, IOnSeekBarChangeListener
    {
        private TextView _leftText;
        private TextView _rightText;
        private SeekBar _progressBar;
        private bool _disable;
        private bool _isHide;
        private Timer _timer;

        public AndroidControlPanel(Context context)
            : base(context)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            // The layout is inflated with attachToRoot set to false and then added by hand, so it
            // becomes the single child of this LinearLayout.
            var view = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.control_panel_layout, this, false);
            this.AddView(view);

            _leftText = this.FindViewById<TextView>(Resource.Id.left_text);
            _rightText = this.FindViewById<TextView>(Resource.Id.right_text);
            _progressBar = this.FindViewById<SeekBar>(Resource.Id.progress_bar);

            _progressBar.SetOnSeekBarChangeListener(this);
        }

        public void Update(float seconds, float duration, float percent)
        {
            if (_disable)
            {
                return;
            }

            // The mm:ss format shows only the minutes and seconds parts, so 3725 seconds (1 h 2
            // min 5 s) is shown as 02:05 and the hour is dropped.
            _leftText.Text = TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss");
            _rightText.Text = TimeSpan.FromSeconds(duration).ToString(@"mm\:ss");
            // percent is a 0–1 fraction scaled by 100 and truncated, so 0.375 becomes progress 37;
            // OnStopTrackingTouch divides by the same 100.
            _progressBar.Progress = (int)(percent * 100);
        }

        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
        }

        public void OnStartTrackingTouch(SeekBar seekBar)
        {
            // _disable keeps Update from moving the thumb under the finger, and disposing the
            // timer keeps the bar from hiding in the middle of a drag.
            _disable = true;
            _timer?.Dispose();
            _timer = null;
        }

        public void OnStopTrackingTouch(SeekBar seekBar)
        {
            _disable = false;
            // A thumb left at progress 37 is reported as 0.37, and the hide timer then starts
            // again.
            this.SetCurrentPercent?.Invoke(seekBar.Progress / 100.0f);
            this.StartAnimation();
        }

        /// <summary>
        /// Only Up events act: each finger lift either shows the bar and starts a new 3 s hide
        /// timer, or hides it and cancels any pending timer.
        /// </summary>
        public void HandleTouches(MotionEvent motionEvent)
        {
            if (motionEvent.Action != MotionEventActions.Up)
            {
                return;
            }

            if (_isHide)
            {
                _isHide = false;
                this.Visibility = ViewStates.Visible;
                this.StartAnimation();
                return;
            }

            _timer?.Dispose();
            _timer = null;
            _isHide = true;
            this.Visibility = ViewStates.Invisible;
        }

        public void StartAnimation()
        {
            // The timer fires once after 3000 ms (a period of -1 means no repeat) on a thread-pool
            // thread, so the visibility change is sent to the main thread. _isHide is set so that
            // the next lift in HandleTouches shows the bar again.
            _timer = new Timer((s) =>
            {
                _isHide = true;
                _timer?.Dispose();
                _timer = null;
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.Visibility = ViewStates.Invisible;
                });
            }, null, 3000, -1);
        }

        /// <summary>
        /// Receives the seek fraction in the 0–1 range when the thumb is released; while it is
        /// null, releases are not reported.
        /// </summary>
        public Action<float> SetCurrentPercent;
    }
}
