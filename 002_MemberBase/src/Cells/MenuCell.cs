using Member.Base.Pages.Menu;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// Menu row showing an Item's title; a tap marks that item as the selected one.
    /// RestorePreviousState puts the selection back where it was before the last tap, as when a
    /// submenu opened by that tap is cancelled.
    /// </summary>
    public class MenuCell : ViewCell
    {
        private static Item _selected;
        private static Item _previous;

        protected override void SetupUI()
        {
            NameLabel = new Label { StyleClass = new[] { "ItemTitle" } };
            NameLabel.SetBinding(Label.TextProperty, nameof(Item.Title));

            View = new StackLayout
            {
                StyleClass = new[] { "ItemContainer" },
                Children = { new BoxView { StyleClass = new[] { "ItemBoxView" } }, NameLabel }
            };
        }

        protected override void OnTapped()
        {
            base.OnTapped();

            if (Model is Item item)
                Select(item);
        }

        public static void Select(Item item)
        {
            if (_selected != null)
                _selected.IsSelected = false;

            _previous = _selected;
            _selected = item;
            _selected.IsSelected = true;
        }

        public static void RestorePreviousState()
        {
            if (_selected != null)
                _selected.IsSelected = false;

            _selected = _previous;

            if (_selected != null)
                _selected.IsSelected = true;
        }
    }
}
