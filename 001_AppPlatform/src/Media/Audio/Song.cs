namespace App.Platform.Media.Audio
{
    /// <summary>
    /// A song of the device's music library; Id is its library id.
    /// </summary>
    public class Song
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string Artist { get; set; }
    }
}
