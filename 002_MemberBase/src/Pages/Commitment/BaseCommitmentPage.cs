using System;
using System.Threading.Tasks;
using App.Platform.Forms.Controls;
using Member.Base.Api.Controllers.Users;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.Confirmation.Index;
using ConfirmRequest = Member.Base.Api.Models.Confirmations.Confirm.Request;

namespace Member.Base.Pages.Commitment
{
    /// <summary>
    /// A page that shows one pending confirmation in place of the app and waits for the member:
    /// Accept confirms it on the server and gives true, Decline gives false (the app then logs
    /// out). Subclasses supply the body between the title and the buttons.
    /// </summary>
    public abstract class BaseCommitmentPage : AsyncContentPage
    {
        /// <summary>
        /// Puts Decline before Accept for the whole app.
        /// </summary>
        public static bool SwapButtons { get; set; }

        /// <summary>
        /// This completes once, from Accept or Decline; WaitForResult callers resume when it does.
        /// </summary>
        protected TaskCompletionSource<bool> taskSource = new TaskCompletionSource<bool>();

        protected override bool IsBottomTabBarEnabled => false;

        public Index Confirmation { get; set; }

        public Button AcceptButton { get; set; }

        public LoadingStackLayout AcceptButtonLoadingStackLayout { get; set; }

        public Button DeclineButton { get; set; }

        protected StackLayout ButtonsLayout { get; set; }

        public Task<bool> WaitForResult() => taskSource.Task;

        protected override void SetupControls()
        {
            base.SetupControls();

            AcceptButton = new Button
            {
                StyleClass = new[] { "AcceptButton" },
                Text = Localization.CommitmentPage.AcceptButton,
                Command = new Command(Accept),
            };
            AcceptButtonLoadingStackLayout = new LoadingStackLayout { Children = { AcceptButton } };

            DeclineButton = new Button
            {
                StyleClass = new[] { "DeclineButton" },
                Text = Localization.Decline,
                Command = new Command(() => taskSource.TrySetResult(false)),
            };

            // The page replaces the app's main page, so there is nothing to go back to.
            HideNavigationBar();
        }

        protected override void SetupLayout()
        {
            ButtonsLayout = new StackLayout { StyleClass = new[] { "ButtonsLayout" } };
            if (SwapButtons)
            {
                ButtonsLayout.Children.Add(DeclineButton);
                ButtonsLayout.Children.Add(AcceptButtonLoadingStackLayout);
            }
            else
            {
                ButtonsLayout.Children.Add(AcceptButtonLoadingStackLayout);
                ButtonsLayout.Children.Add(DeclineButton);
            }

            var body = SetupBodyLayout();
            body.VerticalOptions = LayoutOptions.FillAndExpand;

            Content = new StackLayout
            {
                StyleClass = new[] { "PageLayout" },
                Children = { body, ButtonsLayout }
            };
        }

        protected override void OnIntentSet()
        {
            base.OnIntentSet();
            Title = Confirmation?.Title;
        }

        /// <summary>
        /// What the member is asked to accept.
        /// </summary>
        protected abstract View SetupBodyLayout();

        protected async void Accept()
        {
            // A tap after the result is given is ignored.
            if (taskSource.Task.IsCompleted)
                return;

            if (await AcceptButtonLoadingStackLayout.WaitFor(OnAcceptAsync()))
                taskSource.TrySetResult(true);
        }

        /// <summary>
        /// Does what accepting takes; false keeps the page showing.
        /// </summary>
        protected virtual Task<bool> OnAcceptAsync()
        {
            // The Confirm types carry the same names as the Index types they answer.
            Enum.TryParse(Confirmation.Type.ToString(), out ConfirmRequest.ConfirmationHash.TypeEnum type);
            return ConfirmAsync(type, Confirmation.Id);
        }

        /// <summary>
        /// Sends the confirmation; a refusal is shown to the member and gives false.
        /// </summary>
        protected async Task<bool> ConfirmAsync(ConfirmRequest.ConfirmationHash.TypeEnum type, long? id)
        {
            var response = await new ConfirmationsController().ConfirmAsync(new ConfirmRequest
            {
                Confirmation = new ConfirmRequest.ConfirmationHash { Type = type, Id = id }
            });

            if (!response.IsSuccessStatusCode)
            {
                await DisplayAlert(Localization.SettingsEditBillingAddressPage.Error, Localization.SettingsEditBillingAddressPage.UnknownError, Localization.SettingsEditBillingAddressPage.Ok);
                return false;
            }

            return true;
        }
    }
}
