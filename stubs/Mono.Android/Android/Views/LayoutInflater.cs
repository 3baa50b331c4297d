// Stands in for Mono.Android's Android.Views.LayoutInflater: builds a layout's views from the layouts that Resources holds, or from a layout file.
using System;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        private readonly Context context;

        protected internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return (LayoutInflater) context.GetSystemService(Context.LayoutInflaterService);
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

        /// <summary>
        /// Reads a layout file: each element makes the widget of its name (from Android.Widget,
        /// else Android.Views), android:id="@+id/name" gives it the app's id of that name, and
        /// child elements become its children. With a root the views are added to it and root is
        /// returned, as on Android.
        /// </summary>
        public View Inflate(XmlReader parser, ViewGroup root)
        {
            View view = Build(XElement.Load(parser));
            if (root != null)
            {
                root.AddView(view);
                return root;
            }

            return view;
        }

        private View Build(XElement element)
        {
            Assembly android = typeof(View).Assembly;
            Type type = android.GetType("Android.Widget." + element.Name.LocalName) ?? android.GetType("Android.Views." + element.Name.LocalName);
            var view = (View) Activator.CreateInstance(type, context);

            string id = (string) element.Attribute(AndroidNs + "id");
            if (id != null)
            {
                view.Id = context.Resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", context.PackageName);
            }

            foreach (XElement child in element.Elements())
            {
                ((ViewGroup) view).AddView(Build(child));
            }

            return view;
        }
    }
}
