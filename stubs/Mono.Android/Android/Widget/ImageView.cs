// Stands in for Mono.Android's Android.Widget.ImageView (and AppCompat's AppCompatImageView): a view showing a drawable.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        /// <summary>
        /// The id of the drawable resource shown, or 0 when a drawable was set directly.
        /// </summary>
        public int ImageResource { get; private set; }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            ImageResource = 0;
        }

        public void SetImageResource(int resId)
        {
            Drawable = null;
            ImageResource = resId;
        }
    }
}
