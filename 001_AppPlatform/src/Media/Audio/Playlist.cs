namespace App.Platform.Media.Audio
{
    /// <summary>
    /// A playlist of the device's music library.
    /// </summary>
    public class Playlist
    {
        public string Title { get; set; }
    }
}
