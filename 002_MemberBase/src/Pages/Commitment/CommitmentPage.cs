/*
 * Shows the confirmation's text, with HTML entities expanded, in a scrolling label; Accept keeps
 * the base behaviour of confirming by the confirmation's own type and id.
 */
using App.Platform;
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Pages.Commitment
{
    /// <summary>
    /// Terms and conditions: the confirmation's text to accept or decline.
    /// </summary>
    [Provides(typeof(CommitmentPage))]
    public class CommitmentPage : BaseCommitmentPage
    {
        public Label TextLabel { get; set; }

        protected override View SetupBodyLayout()
        {
            TextLabel = new Label { StyleClass = new[] { "TextLabel" } };
            // The ScrollView lets long terms scroll while the buttons stay in place below.
            return new ScrollView { Content = TextLabel };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            TextLabel.Text = HtmlUtility.ExpandHtmlEntities(Confirmation?.Text);
        }
    }
}
