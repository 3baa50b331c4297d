// Stands in for Mono.Android's Android.Widget.Button (and AppCompat's AppCompatButton): a text view that is tapped.
using Android.Content;

namespace Android.Widget
{
    public class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
            Clickable = true;
        }
    }
}
