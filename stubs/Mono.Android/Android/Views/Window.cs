// Stands in for Mono.Android's Android.Views.Window: a window's decor view and attributes, kept as set.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            DecorView = new FrameLayout(context);
        }

        /// <summary>
        /// The top of the window's view tree, a FrameLayout as on Android.
        /// </summary>
        public View DecorView { get; }

        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();

        protected int Features { get; private set; }

        /// <summary>
        /// Always succeeds here, even after SetContentView, while Android throws once content has
        /// been added.
        /// </summary>
        public bool RequestFeature(int featureId)
        {
            Features |= 1 << featureId;
            return true;
        }

        public void SetContentView(View view)
        {
            var decor = (FrameLayout) DecorView;
            decor.RemoveAllViews();
            decor.AddView(view);
        }

        public void SetBackgroundDrawable(Drawable drawable)
        {
            DecorView.Background = drawable;
        }

        public void AddFlags(WindowManagerFlags flags)
        {
            Attributes.Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Attributes.Flags &= ~flags;
        }

        public void SetGravity(GravityFlags gravity)
        {
            Attributes.Gravity = gravity;
        }

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }
    }
}
