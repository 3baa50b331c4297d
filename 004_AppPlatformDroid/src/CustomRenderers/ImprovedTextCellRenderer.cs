/*
 * Hides text cells whose Text is null or empty by collapsing the native cell view to zero size,
 * and does not hand a collapsed view back for reuse.
 */
using Android.Content;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace App.Platform.Droid.CustomRenderers
{
    public class ImprovedTextCellRenderer : TextCellRenderer
    {
        protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
        {
            // A recycled view that was set to Gone has lost its children, so null is passed in its
            // place and the base renderer builds a new view.
            var view = base.GetCellCore(item, convertView?.Visibility == Android.Views.ViewStates.Gone ? null : convertView, parent, context) as ViewGroup;
            if (string.IsNullOrEmpty((item as TextCell).Text))
            {
                view.Visibility = Android.Views.ViewStates.Gone;
                while (view.ChildCount > 0)
                {
                    view.RemoveViewAt(0);
                }
                view.SetMinimumHeight(0);
                view.SetPadding(0, 0, 0, 0);
            }

            return view;
        }
    }
}
