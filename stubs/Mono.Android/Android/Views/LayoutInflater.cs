// Stands in for Mono.Android's Android.Views.LayoutInflater: builds a layout's views from the layouts that Resources holds.
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private readonly Context context;

        protected internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// An unknown layout id throws. With attachToRoot the views are added to root and root is
        /// returned, as on Android.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = Resources.Layouts[resource](context);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }

            return view;
        }
    }
}
