namespace App.Platform.Media.Audio
{
    /// <summary>
    /// An artist of the device's music library.
    /// </summary>
    public class Artist
    {
        public string Title { get; set; }
    }
}
