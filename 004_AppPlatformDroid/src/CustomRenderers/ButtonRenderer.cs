/*
 * Registers itself as the Android renderer for Xamarin.Forms Button. Property changes go straight
 * to the base renderer. Two helpers copy the Forms text onto the native button and, when the text
 * turns empty or non-empty, load the element's file image as the native background.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Button), typeof(App.Platform.Droid.CustomRenderers.ButtonRenderer))]

namespace App.Platform.Droid.CustomRenderers
{
    public class ButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        public ButtonRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementPropertyChanged(object sender,
                                                         PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender,
                                          e);
        }

        private void UpdateText()
        {
            if (Control == null)
            {
                return;
            }

            string oldText = Control.Text;
            Control.Text = Element.Text;

            // Only a switch between empty and non-empty text reloads the image. For example, null
            // to "OK" reloads it, but "OK" to "Cancel" does not.
            if (string.IsNullOrEmpty(oldText) != string.IsNullOrEmpty(Control.Text))
            {
                UpdateBitmap();
            }
        }

        private void UpdateBitmap()
        {
            if (Control == null)
            {
                return;
            }

            string source = (Element.ImageSource as FileImageSource)?.File;
            var drawable = Xamarin.Forms.Platform.Android.ResourceManager.GetDrawable(Context,
                                                                                      source);

            if (drawable != null)
            {
                Control.SetBackground(drawable);
                // Clearing the compound drawables removes any icon placed beside the text, so the
                // image shows only as the background.
                Control.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
                drawable.Dispose();
            }
        }
    }
}
