// Stands in for Mono.Android's Android.Widget.LinearLayout: a view group lining up its children.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }
    }
}
