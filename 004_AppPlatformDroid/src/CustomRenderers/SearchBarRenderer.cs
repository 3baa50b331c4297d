/*
 * Android renderer for the app's SearchBar control that swaps the built-in magnifier icon for a
 * drawable named by the SearchIcon property. UpdateSearchIcon applies the icon once a new element
 * is set and again whenever SearchIcon changes.
 */
using System.ComponentModel;
using App.Platform.Forms.Controls;
using Android.Content;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(App.Platform.Forms.Controls.SearchBar), typeof(App.Platform.Droid.CustomRenderers.SearchBarRenderer))]

namespace App.Platform.Droid.CustomRenderers
{
    public class SearchBarRenderer : Xamarin.Forms.Platform.Android.SearchBarRenderer
    {
        public SearchBarRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.SearchBar> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                UpdateSearchIcon();
            }
        }

        protected override void OnElementPropertyChanged(object sender,
                                                         PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender,
                                          e);
            if (e.PropertyName == App.Platform.Forms.Controls.SearchBar.SearchIconProperty.PropertyName)
            {
                UpdateSearchIcon();
            }
        }

        private void UpdateSearchIcon()
        {
            // Nothing is changed until both the native view and the Forms element exist.
            if (this.Control == null || this.Element == null)
            {
                return;
            }

            var searchBar = this.Element as App.Platform.Forms.Controls.SearchBar;

            // A null or empty SearchIcon leaves whatever icon is currently shown.
            if (string.IsNullOrEmpty(searchBar.SearchIcon) == false)
            {
                var dips = this.Resources.DisplayMetrics.Density;
                // Platform views are looked up by full "package:type/entry" names, so no type or
                // package argument is needed. The icon drawable, by contrast, is found by its bare
                // name in the app's own package.
                var searchIconId =
                    Control.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
                var searchIconResourceId = Resources.GetIdentifier(searchBar.SearchIcon,
                                                                   "drawable",
                                                                   Context.PackageName);
                var searchIcon = (ImageView) Control.FindViewById(searchIconId);
                searchIcon.SetImageResource(searchIconResourceId);

                // The icon is forced to 16 units square in pixels, for example 44 px at density
                // 2.75.
                searchIcon.LayoutParameters.Height = (int) (dips * 16f);
                searchIcon.LayoutParameters.Width = (int) (dips * 16f);

                var searchPlateId = Resources.GetIdentifier("android:id/search_plate", null, null);
                var searchPlate = Control.FindViewById(searchPlateId);
                // Making the search plate transparent removes its default background.
                searchPlate.SetBackgroundColor(Color.Transparent);
            }
        }
    }
}
