using App.Platform.Forms.Pages;

namespace Member.Base.Pages
{
    /// <summary>
    /// A starred list page that needs no intent.
    /// </summary>
    public class AsyncStarredListViewPage<CellType> : AsyncStarredListViewPageWithIntent<EmptyIntent, CellType> where CellType : class
    {
        /// <summary>
        /// Updates the view UI.
        /// </summary>
        public override void UpdateView()
        {
            base.UpdateView();

            // Re-applies the current intent so every view update starts a reload.
            SetIntent(Intent);
        }
    }
}
