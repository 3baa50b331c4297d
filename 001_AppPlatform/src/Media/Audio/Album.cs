namespace App.Platform.Media.Audio
{
    /// <summary>
    /// An album of the device's music library.
    /// </summary>
    public class Album
    {
        public string Title { get; set; }
    }
}
