namespace App.Platform.Forms.Pages
{
    /// <summary>
    /// The intent of a page that needs no data to load; intents that carry data derive from it.
    /// </summary>
    public class EmptyIntent
    {
    }
}
