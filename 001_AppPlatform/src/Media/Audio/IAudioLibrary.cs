using System.Collections.Generic;
using System.Threading.Tasks;

namespace App.Platform.Media.Audio
{
    /// <summary>
    /// Every query is asynchronous and yields an IEnumerable that may be lazy. Await it, and copy
    /// the result to a list if it will be enumerated more than once.
    /// </summary>
    public interface IAudioLibrary
    {
        /// <summary>
        ///     Queries all the songs on the device.
        /// </summary>
        /// <returns>All of the songs on the device.</returns>
        Task<IEnumerable<Song>> QuerySongsAsync();

        /// <summary>
        ///     Queries all the songs on that belong to the specified album.
        /// </summary>
        /// <returns>All of the songs on the device that belongs to the specified album.</returns>
        Task<IEnumerable<Song>> QuerySongsAsync(Album album);

        /// <summary>
        ///     Queries all the songs on that belong to the specified playlist.
        /// </summary>
        /// <returns>All of the songs on the device that belongs to the specified playlist.</returns>
        Task<IEnumerable<Song>> QuerySongsAsync(Playlist playlist);

        /// <summary>
        ///     Queries all the artists on the device.
        /// </summary>
        /// <returns>All of the artists on the device.</returns>
        Task<IEnumerable<Artist>> QueryArtistsAsync();

        /// <summary>
        ///     Queries the albums on the device, optionally those of the specified artist.
        /// </summary>
        /// <returns>The albums on the device.</returns>
        Task<IEnumerable<Album>> QueryAlbumsAsync(Artist artist = null);

        /// <summary>
        ///     Queries all the playlists on the device.
        /// </summary>
        /// <returns>All of the playlists on the device.</returns>
        Task<IEnumerable<Playlist>> QueryPlaylistsAsync();
    }
}
