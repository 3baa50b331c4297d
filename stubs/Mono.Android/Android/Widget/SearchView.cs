// Stands in for Mono.Android's Android.Widget.SearchView: a search field; like the platform's it holds the search plate and magnifier icon under their platform ids.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class SearchView : LinearLayout
    {
        public SearchView(Context context)
            : base(context)
        {
            AddView(new ImageView(context) { Id = Resources.GetIdentifier("android:id/search_mag_icon", null, null) });
            AddView(new LinearLayout(context) { Id = Resources.GetIdentifier("android:id/search_plate", null, null) });
        }
    }
}
