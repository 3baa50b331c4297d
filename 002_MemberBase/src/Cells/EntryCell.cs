/*
 * Builds a caption label and an ExtendedEntry in SetupUI; Label and Placeholder pass straight
 * through to them, and binding the entry's text is left to the page through ValueEntry.
 */
using App.Platform.Forms.Controls;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// Form cell: a caption above an entry that the page binds to the model's field.
    /// </summary>
    public class EntryCell : ViewCell
    {
        public Label TitleLabel { get; set; }

        public ExtendedEntry ValueEntry { get; set; }

        /// <summary>
        /// Label and Placeholder read and write the controls directly, so they need SetupUI to have
        /// created TitleLabel and ValueEntry first; before that they would throw on null.
        /// </summary>
        public string Label
        {
            get => TitleLabel.Text;
            set => TitleLabel.Text = value;
        }

        public string Placeholder
        {
            get => ValueEntry.Placeholder;
            set => ValueEntry.Placeholder = value;
        }

        protected override void SetupUI()
        {
            TitleLabel = new Label { StyleClass = new[] { "EntryCellStackLayoutLabel" } };
            ValueEntry = new ExtendedEntry { StyleClass = new[] { "EntryCellStackLayoutEntry" } };

            View = new StackLayout
            {
                StyleClass = new[] { "EntryCellStackLayout" },
                Children = { TitleLabel, ValueEntry }
            };
        }
    }
}
