using Xamarin.Forms;

namespace Member.Base.Pages
{
    /// <summary>
    /// A list page with a star button in the toolbar that switches between all items and the
    /// starred ones only; pages read ShowStarred when they build their request.
    /// </summary>
    public class AsyncStarredListViewPageWithIntent<TIntent, CellType> : AsyncBaseListViewPageWithIntent<TIntent, CellType> where CellType : class
    {
        public bool ShowStarred { get; set; }

        protected override void SetupToolbar()
        {
            base.SetupToolbar();

            ToolbarStarButton = new Button
            {
                AutomationId = "ToolbarStarButton",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Command = new Command(() =>
                {
                    ShowStarred = !ShowStarred;
                    UpdateToolbarStarButton();
                    Reload();
                })
            };
            UpdateToolbarStarButton();

            ToolbarElements.Add(ToolbarStarButton);
        }

        private void UpdateToolbarStarButton()
        {
            ToolbarStarButton.StyleClass = new[] { ShowStarred ? "ToolbarLayoutButtonFilledToolbarStarButton" : "ToolbarLayoutButtonEmptyToolbarStarButton" };
        }
    }
}
