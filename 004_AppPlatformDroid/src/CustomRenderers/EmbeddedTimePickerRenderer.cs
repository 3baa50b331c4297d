/*
 * Renders an EmbeddedTimePicker as an inline Android TimePicker in 24-hour mode and keeps the
 * element's Time and the picker's hour and minute in step both ways. Changes made in the picker
 * arrive in OnTimeChanged and are written to Element.Time with zero seconds. Changes to the
 * element's Time property arrive in OnElementPropertyChanged and are pushed into the picker by
 * UpdateTime.
 */
using Android.Content;
using Android.Widget;
using App.Platform.Forms.Controls;
using App.Platform.Utils;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Java.Lang;
using Android.Views;

[assembly: ExportRenderer(typeof(App.Platform.Forms.Controls.EmbeddedTimePicker), typeof(App.Platform.Droid.CustomRenderers.EmbeddedTimePickerRenderer))]

namespace App.Platform.Droid.CustomRenderers
{
    public class EmbeddedTimePickerRenderer : ViewRenderer<EmbeddedTimePicker, Android.Widget.TimePicker>, Android.Widget.TimePicker.IOnTimeChangedListener
    {
        public EmbeddedTimePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<EmbeddedTimePicker> e)
        {
            base.OnElementChanged(e);

            // The native picker is created once and kept when the element is replaced.
            if (Control == null)
            {
                SetNativeControl(new Android.Widget.TimePicker(Context));
            }

            if (e.NewElement != null)
            {
                Control.SetIs24HourView(Java.Lang.Boolean.True);
                Control.SetOnTimeChangedListener(this);

                // The id is looked up at run time in the android package. If no view with that id
                // is found, nothing is hidden and the picker keeps its default controls.
                var id = this.Resources.GetIdentifier("toggle_mode", "id", "android");
                var toggle = FindViewById(id);
                if (toggle != null)
                {
                    toggle.Visibility = ViewStates.Gone;
                }

                UpdateTime();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == EmbeddedTimePicker.TimeProperty.PropertyName)
            {
                UpdateTime();
            }
        }

        public void OnTimeChanged(Android.Widget.TimePicker view, int hourOfDay, int minute)
        {
            if (this.Element == null || this.Control == null)
            {
                return;
            }

            // Seconds are always zero here, so picking 14:05 stores 14:05:00 and drops any seconds
            // the element held before.
            this.Element.Time = new TimeSpan(hourOfDay, minute, 0);
        }

        private void UpdateTime()
        {
            if (this.Element == null || this.Control == null)
            {
                return;
            }

            // Setting Hour fires OnTimeChanged, which writes back a Time with the old minute
            // before Minute is updated, so the target time is read first.
            var time = this.Element.Time;
            this.Control.Hour = time.Hours;
            // Setting Minute triggers OnTimeChanged again, and this time it writes the complete
            // target time back to the element.
            this.Control.Minute = time.Minutes;
        }
    }
}
