using System.Collections.Generic;

namespace App.Platform.Media.Audio
{
    /// <summary>
    ///     Defines a music player.
    /// </summary>
    public interface IMusicPlayer
    {
        /// <summary>
        ///     Creates a queue based off of the Media Library IDs.
        /// </summary>
        /// <returns>A new instance of the <see cref="IMusicQueue" />.</returns>
        /// <param name="ids">
        ///     A list of Media Library IDs.
        /// </param>
        IMusicQueue CreateQueueFromLibraryItems(IEnumerable<string> ids);
    }
}
