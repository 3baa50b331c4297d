/*
 * Shows a full-screen alert: a background image behind a stack holding a main message, a
 * description and a try-again button, all with localized text. SetupLayout places the controls
 * that SetupControls creates, so those must exist before it runs. Pressing try-again first pops
 * the top modal page when there is one, then runs TryAgainCommand, which callers may assign so the
 * button also retries.
 */
using System;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Pages
{
    [Provides(typeof(AlertPage))]
    public class AlertPage : AsyncContentPageWithIntent<EmptyIntent>
    {
        public Label                    MainMessage { get; set; }
        public Label                    DescriptionMessage { get; set; }
        public Button                   TryAgainButton { get; set; }
        public Image                    BackgroundImageControl { get; set; }
        public ExtendedStackLayout      ContentLayout { get; set; }
        public Command                  TryAgainCommand { get; set; }

        #region Setup

        protected override void SetupControls()
        {
            base.SetupControls();

            MainMessage = new ExtendedLabel()
            {
                StyleClass = new[] { "MainMessage" },
                Text = Localization.AlertPage.MainAlertText,
                StyleId = "MainMessage"
            };

            DescriptionMessage = new ExtendedLabel()
            {
                StyleClass = new[] { "DescriptionMessage" },
                Text = Localization.AlertPage.DescriptionAlertText,
                StyleId = "DescriptionMessage"
            };

            TryAgainButton = new ExtendedButton()
            {
                StyleClass = new[] { "TryAgainButton" },
                Text = Localization.AlertPage.TryAgainButton,
                StyleId = "TryAgainButton",
                Command = new Command(async () =>
                {
                    // Pops only when the modal stack holds a page. If this page was pushed
                    // normally, nothing is popped, but the command below still runs.
                    if (Navigation.ModalStack.Count > 0)
                    {
                        await Navigation.PopModalAsync();
                    }

                    // Runs after the pop has finished, with a null parameter. When TryAgainCommand
                    // is unset, the button only dismisses the page.
                    this.TryAgainCommand?.Execute(null);
                })
            };

            BackgroundImageControl = new Image()
            {
                Source = "alert_background"
            };
        }


        protected override void SetupLayout()
        {
            base.SetupLayout();

            ContentLayout = new ExtendedStackLayout()
            {
                Children =
                {
                    MainMessage,
                    DescriptionMessage,
                    TryAgainButton,
                }
            };

            // The background is added first so it draws beneath the content. It fills the parent,
            // while the content stack loses KeyboardHeight from its height: an 800-high page with
            // KeyboardHeight 300 gives a 500-high content area over the full background.
            this.Content = new RelativeLayout();
            (this.Content as RelativeLayout).Children.Add(BackgroundImageControl,
                Constraint.RelativeToParent(p => { return 0;}), 
                Constraint.RelativeToParent(p => { return 0;}), 
                Constraint.RelativeToParent(p => { return p.Width;}), 
                Constraint.RelativeToParent(p => { return p.Height;}));

            (this.Content as RelativeLayout).Children.Add(ContentLayout,
                Constraint.RelativeToParent(p => { return 0; }),
                Constraint.RelativeToParent(p => { return 0; }),
                Constraint.RelativeToParent(p => { return p.Width; }),
                Constraint.RelativeToParent(p => { return p.Height - KeyboardHeight;}));
        }

        #endregion
    }
}
