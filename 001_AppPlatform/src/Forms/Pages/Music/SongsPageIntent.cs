/*
 * Carries the artist, album or playlist that a nested songs page is opened for.
 */
using App.Platform.Media.Audio;

namespace App.Platform.Forms.Pages.Music
{
    public class SongsPageIntent
    {
        public Artist Artist { get; set; }
        public Album Album { get; set; }
        public Playlist Playlist { get; set; }
    }
}
