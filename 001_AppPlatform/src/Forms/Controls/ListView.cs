using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// The app's list view, styled by the platform renderer.
    /// </summary>
    public class ListView : Xamarin.Forms.ListView
    {
        public ListView()
        {
        }

        public ListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }
    }
}
