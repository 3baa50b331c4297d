using App.Platform.Ioc;
using Xamarin.Forms;

namespace App.Platform.Forms
{
    /// <summary>
    /// A layout shown above the current page rather than inside it. Show and Hide hand it to the
    /// platform's overlay manager, which sizes it and shows it through its renderer.
    /// </summary>
    public class Overlay : Grid
    {
        public interface IOverlayManager
        {
            void NoticeOverlay(Overlay overlay);

            void DiscardOverlay(Overlay overlay);
        }

        /// <summary>
        /// Height in dp of a panel along the bottom of the screen; null fills the screen.
        /// </summary>
        public double? RealHeight { get; set; }

        /// <summary>
        /// When false, the back key is not taken by the overlay.
        /// </summary>
        public bool InterceptAndroidKeys { get; set; }

        /// <summary>
        /// The platform renderer, kept by the overlay manager so a later Show reuses it.
        /// </summary>
        public object Renderer { get; set; }

        public void Show()
        {
            Resolver.Resolve<IOverlayManager>().NoticeOverlay(this);
        }

        public void Hide()
        {
            Resolver.Resolve<IOverlayManager>().DiscardOverlay(this);
        }
    }
}
