/*
 * Lets a component report, through a bool, whether it handled a URL.
 */
namespace App.Platform.Forms
{
    public interface IOpenUrlHandler
    {
        bool HandleUrl(string url);
    }
}
