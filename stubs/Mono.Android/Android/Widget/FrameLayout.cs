// Stands in for Mono.Android's Android.Widget.FrameLayout: a view group stacking its children, each placed by gravity.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }
}
