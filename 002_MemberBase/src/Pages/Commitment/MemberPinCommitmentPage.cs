/*
 * Shows the confirmation's text above its access PIN in a scrolling stack; nothing is entered, so
 * Accept only sends the base confirmation for this type and id.
 */
using App.Platform;
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Pages.Commitment
{
    /// <summary>
    /// Member PIN: shows the access PIN the club gave the member, to be acknowledged.
    /// </summary>
    [Provides(typeof(MemberPinCommitmentPage))]
    public class MemberPinCommitmentPage : BaseCommitmentPage
    {
        public Label TextLabel { get; set; }

        public Label PinLabel { get; set; }

        protected override View SetupBodyLayout()
        {
            TextLabel = new Label { StyleClass = new[] { "TextLabel" } };
            // The PIN has its own centred label so the PinLabel style class can set it apart from
            // the text.
            PinLabel = new Label { StyleClass = new[] { "PinLabel" }, HorizontalTextAlignment = TextAlignment.Center };
            return new ScrollView { Content = new StackLayout { Children = { TextLabel, PinLabel } } };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            TextLabel.Text = HtmlUtility.ExpandHtmlEntities(Confirmation?.Text);
            // Unlike the text, the PIN is shown as given, without entity expansion.
            PinLabel.Text = Confirmation?.AccessPin;
        }
    }
}
