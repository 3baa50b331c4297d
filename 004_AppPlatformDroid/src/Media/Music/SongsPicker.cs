using System.Collections.Generic;
using System.Threading.Tasks;
using App.Platform.Forms.Pages.Music;
using App.Platform.Media.Music;
using Xamarin.Forms;

namespace App.Platform.Droid.Media.Music
{
    /// <summary>
    /// Android has no picker for the music library, so the app's own songs page picks.
    /// </summary>
    public class SongsPicker : ISongsPicker
    {
        public string Title { get; set; }

        public string DoneButtonTitle { get; set; }

        /// <summary>
        /// Shows the songs page over the current one until Done is tapped, then closes it.
        /// </summary>
        public async Task<IEnumerable<string>> PickSongsAsync(INavigation navigation, IEnumerable<string> selection)
        {
            var page = new SongsPage();
            // A null intent builds the page as the root of the picker, with its tabs.
            page.SetIntent(null);
            page.Title = Title;
            page.DoneButton.Text = DoneButtonTitle;

            await navigation.PushModalAsync(page);
            var songs = await page.PickSongs(selection);
            await navigation.PopModalAsync();
            return songs;
        }
    }
}
