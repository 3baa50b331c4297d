// Stands in for Mono.Android's Android.Views.ViewOutlineProvider: where a view's outline (for clipping and shadow) comes from.
namespace Android.Views
{
    public class ViewOutlineProvider : Java.Lang.Object
    {
        /// <summary>
        /// The outline follows the view's background, the default of every view.
        /// </summary>
        public static ViewOutlineProvider Background { get; } = new ViewOutlineProvider();
    }
}
