/*
 * Shows a label and an arrow; once SetBindings has set a binding the label follows it, and until
 * then it shows the ToString text of each model the cell receives.
 */
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// Policies list row: the policy's text, or the property the page names in its bindings, and
    /// an arrow.
    /// </summary>
    public class PolicyCell : ViewCell
    {
        /// <summary>
        /// Set by SetBindings when it binds the label and never reset, so from then on model
        /// updates no longer write the label.
        /// </summary>
        private bool _bound;

        protected override void SetupUI()
        {
            NameLabel = new Label { StyleClass = new[] { "PolicyCellStackLayoutLabel" } };

            View = new StackLayout
            {
                StyleClass = new[] { "PolicyCellStackLayout" },
                Orientation = StackOrientation.Horizontal,
                Children = { NameLabel, GetArrowImage() }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            if (!_bound)
                NameLabel.Text = model?.ToString();
        }

        public override void SetBindings(params string[] propNameBindings)
        {
            // A null or empty array leaves the cell unbound; only the first name is used.
            if (propNameBindings?.Length > 0)
            {
                NameLabel.SetBinding(Label.TextProperty, propNameBindings[0]);
                _bound = true;
            }
        }
    }
}
