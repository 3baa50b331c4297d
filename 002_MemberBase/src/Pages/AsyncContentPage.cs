/*
 * A content page without intent data that reapplies its current intent each time UpdateView runs.
 */
using App.Platform.Forms.Pages;

namespace Member.Base.Pages
{
    public class AsyncContentPage : AsyncContentPageWithIntent<EmptyIntent>
    {
        /// <summary>
        /// Updates the view UI.
        /// </summary>
        public override void UpdateView()
        {
            base.UpdateView();
            
            SetIntent(Intent);
        }
    }
}
