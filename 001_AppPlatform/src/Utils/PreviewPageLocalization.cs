namespace App.Platform.Utils
{
    /// <summary>
    /// Texts of the document preview page.
    /// </summary>
    public class PreviewPageLocalization
    {
        public string Downloading { get; set; }
    }
}
