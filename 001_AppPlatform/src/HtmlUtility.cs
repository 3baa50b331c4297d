using System.Net;

namespace App.Platform
{
    /// <summary>
    /// Turns HTML text from the server into text a label can show.
    /// </summary>
    public static class HtmlUtility
    {
        /// <summary>
        /// Replaces entities such as &amp;amp; or &amp;#39; with their characters; null stays null.
        /// </summary>
        public static string ExpandHtmlEntities(string html)
        {
            return WebUtility.HtmlDecode(html);
        }
    }
}
