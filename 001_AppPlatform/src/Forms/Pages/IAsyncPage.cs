/*
 * Lets a page receive a typed intent value through one setter method.
 */
namespace App.Platform.Forms.Pages
{
    public interface IAsyncPage<TIntent>
    {
        void SetIntent(TIntent intent);
    }
}
