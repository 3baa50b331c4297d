/*
 * Configures a song picker's title and done-button text, and picks songs on a navigation stack,
 * starting from a string selection and returning the chosen strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App.Platform.Media.Music
{
    /// <summary>
    /// The songs picker configuration interface.
    /// </summary>
    public interface ISongsPicker
    {
        string Title { get; set; }

        string DoneButtonTitle { get; set; }

        Task<IEnumerable<string>> PickSongsAsync(INavigation navigation, IEnumerable<string> selection);
    }
}
