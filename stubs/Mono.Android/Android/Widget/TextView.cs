// Stands in for Mono.Android's Android.Widget.TextView: a view showing text, kept with its gravity and compound drawables.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private Drawable[] compoundDrawables = new Drawable[4];

        public TextView(Context context)
            : base(context)
        {
        }

        public string Text { get; set; } = "";

        public GravityFlags Gravity { get; set; }

        /// <summary>
        /// Left, top, right and bottom, as set.
        /// </summary>
        public Drawable[] GetCompoundDrawables()
        {
            return compoundDrawables;
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            compoundDrawables = new[] { left, top, right, bottom };
        }
    }
}
