using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// The app's list view, styled by the platform renderer.
    /// </summary>
    public class ListView : Xamarin.Forms.ListView
    {
        public static readonly BindableProperty GroupHeaderHeightProperty =
            BindableProperty.Create(nameof(GroupHeaderHeight), typeof(double), typeof(ListView), -1d);

        /// <summary>
        /// Height of the group header rows; the platform renderer sizes them by it, -1 by content.
        /// </summary>
        public double GroupHeaderHeight
        {
            get => (double)GetValue(GroupHeaderHeightProperty);
            set => SetValue(GroupHeaderHeightProperty, value);
        }

        public ListView()
        {
        }

        public ListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }
    }
}
