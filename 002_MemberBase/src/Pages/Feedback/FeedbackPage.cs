/*
 * Builds a scrolling form with a trainer label, a text editor, a photo picker and a send button
 * wrapped in a loading layout. On load the label shows Trainer's name and is visible only when
 * Trainer is set. Send posts the text, the trainer id and any picked photo through
 * FeedbacksController. An error status shows a generic error and keeps the page; success shows a
 * confirmation and then pops the page.
 */
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models.Feedbacks.Create;
using Member.Base.Api.Models.Serialize.Feedback;
using Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Views;
using Xamarin.Forms;

namespace Member.Base.Pages.Feedback
{
    /// <summary>
    /// A message from the member to the club, or to Trainer when one is set, with an optional
    /// photo.
    /// </summary>
    [Provides(typeof(FeedbackPage))]
    public class FeedbackPage : AsyncContentPage
    {
        /// <summary>
        /// Set by whoever opens the page; when it is null the message goes to the club and the
        /// trainer id is sent as null.
        /// </summary>
        public Show Trainer { get; set; }

        public Label TrainerLabel { get; set; }

        public Editor TextEditor { get; set; }

        public PickImageControl ImageControl { get; set; }

        public Button SendButton { get; set; }

        public LoadingStackLayout SendButtonLoadingStackLayout { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();
            Title = Localization.FeedbackPage.Title;

            TrainerLabel = new Label { StyleClass = new[] { "TrainerLabel" } };
            TextEditor = new Editor
            {
                StyleClass = new[] { "TextEditor" },
                Placeholder = Localization.FeedbackPage.TextPlaceholder,
                HeightRequest = 150,
            };
            // Each lambda takes a size x and returns a constraint of the parent's width or height
            // minus x minus 5; for example, x = 30 in a parent 300 wide gives 265.
            ImageControl = new PickImageControl(this, false, x => Constraint.RelativeToParent(p => p.Width - x - 5), x => Constraint.RelativeToParent(p => p.Height - x - 5))
            {
                HeightRequest = 150,
            };

            SendButton = new Button
            {
                StyleClass = new[] { "SendButton" },
                Text = Localization.FeedbackPage.SendButton,
                Command = new Command(Send),
            };
            SendButtonLoadingStackLayout = new LoadingStackLayout { Children = { SendButton } };
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    StyleClass = new[] { "PageLayout" },
                    Children = { TrainerLabel, TextEditor, ImageControl, SendButtonLoadingStackLayout }
                }
            };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            TrainerLabel.Text = Trainer?.Name;
            // Both are set on every load, so the label follows whatever Trainer holds when the
            // page loads.
            TrainerLabel.IsVisible = Trainer != null;
        }

        protected async void Send()
        {
            // Empty or whitespace-only text sends nothing and shows no message.
            if (string.IsNullOrWhiteSpace(TextEditor.Text))
                return;

            var attachment = ImageControl.Attachment;
            // The request runs through the loading layout's WaitFor, which hands back the
            // controller's response once it completes.
            var response = await SendButtonLoadingStackLayout.WaitFor(new FeedbacksController().CreateAsync(new Request
            {
                Feedback = new Form
                {
                    TrainerId = Trainer?.Id,
                    Text = TextEditor.Text,
                    // The control starts with an empty attachment; only a picked photo is sent.
                    Image = attachment?.HasFileAttached == true ? attachment : null,
                }
            }));

            if (!response.IsSuccessStatusCode)
            {
                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.SettingsEditBillingAddressPage.UnknownError, Localization.SettingsEditBillingAddressPage.Ok);
                return;
            }

            await DisplayAlert(Localization.SettingsEditBillingAddressPage.Success, Localization.FeedbackPage.SuccessMessage, Localization.SettingsEditBillingAddressPage.Ok);
            // The page is popped only after the success alert is dismissed; on an error the page
            // stays with the text kept for another try.
            await Navigation.PopAsync();
        }
    }
}
