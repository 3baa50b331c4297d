// Stands in for Mono.Android's Android.Widget.ListView: a list of rows with a divider between them.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class ListView : ViewGroup
    {
        public ListView(Context context)
            : base(context)
        {
        }

        public Drawable Divider { get; set; }

        public int DividerHeight { get; set; }
    }
}
