// Stands in for FFImageLoading.Forms.Platform's CachedImageRenderer (Android).
namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        /// <summary>
        /// On a device this links the renderer that draws CachedImage. Here the host's text screen
        /// stands in for renderers and shows a CachedImage as the Image it is, so there is nothing
        /// to register.
        /// </summary>
        public static void Init(bool enableFastRenderer)
        {
        }
    }
}
