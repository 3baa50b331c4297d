// Stands in for Mono.Android's Android.Views.WindowManagerLayoutParams: a window's size, gravity and flags.
namespace Android.Views
{
    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams()
            : base(MatchParent, MatchParent)
        {
        }

        public WindowManagerFlags Flags { get; set; }

        public GravityFlags Gravity { get; set; }
    }
}
