/*
 * Shows the first wallet returned for the user, with its balance, expiry date and a switch that
 * turns the wallet on or off in the user's profile. SetupControls builds the labels with generic
 * wallet text, SetupLayout places them in a three-row grid, and LoadPageAsync replaces the texts
 * with the wallet's name and values. The switch reads and writes WalletEnabled on the session's
 * current profile, which it reaches through IRuntimeSettingsService. Each change posts the whole
 * profile and cancels any request still running from an earlier change.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Member.Base.Api.Controllers.Users;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Pages;
using Brasalia.Core.Api;
using App.Platform.Ioc;
using Member.Base.Api.Models.Profile.Update;
using Xamarin.Forms;
using Member.Base.Services;

namespace Member.Base.Pages.Settings
{
    [Provides(typeof(SettingsWalletPage))]
    public class SettingsWalletPage: AsyncContentPageWithIntent<EmptyIntent>
    {
        private Label _balanceLabel;
        private Label _balanceValueLabel;
        private Label _balanceExpireLabel;
        private Label _balanceExpireValueLabel;
        private Label _walletNameLabel;
        private ExtendedSwitch _walletStatus;
        private Api.Models.Serialize.Wallet.Index _wallet;
        /// <summary>
        /// Source for the newest update request. It is replaced on each toggle so the previous
        /// request can be cancelled.
        /// </summary>
        private CancellationTokenSource _cts;
        private readonly IRuntimeSettingsService _runtimeSettings;

        public SettingsWalletPage(IRuntimeSettingsService runtimeSettings)
        {
            _runtimeSettings = runtimeSettings;
        }

        protected override void SetupControls()
        {
            base.SetupControls();
            Title = string.Format(Localization.SettingsWalletPage.TitleTemplate, Localization.SettingsWalletPage.Wallet).ToUpper();

            _balanceLabel = new Label { Text = string.Format(Localization.SettingsWalletPage.BalanceTemplate, Localization.SettingsWalletPage.Wallet) };
            _balanceValueLabel = new Label();

            NavigableElementHelper.SetStyleClass(_balanceValueLabel, "RightLabel");

            _balanceExpireLabel = new Label {Text = Localization.SettingsWalletPage.BalanceWillExpireOn};
            _balanceExpireValueLabel = new Label();

            NavigableElementHelper.SetStyleClass(_balanceExpireValueLabel, "RightLabel");

            _walletNameLabel = new Label { Text = string.Format(Localization.SettingsWalletPage.TitleTemplate, Localization.SettingsWalletPage.Wallet) };
            _walletStatus = new ExtendedSwitch();
            _walletStatus.HorizontalOptions = LayoutOptions.End;
            _walletStatus.Toggled += WalletStatusSwitchOnToggled;
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            var grid = new Grid();
            NavigableElementHelper.SetStyleClass(grid, "PageLayout");

            // Children added without a position go to column 0, row 0. Each label shares its cell
            // with its value, which the RightLabel style pushes to the right; the switch is pushed
            // right by End alignment.
            grid.Children.Add(_balanceLabel);
            grid.Children.Add(_balanceValueLabel);

            grid.Children.Add(_balanceExpireLabel, 0, 1);
            grid.Children.Add(_balanceExpireValueLabel, 0, 1);
            grid.Children.Add(_walletNameLabel, 0, 2);
            grid.Children.Add(_walletStatus, 0, 2);
            
            Content = grid;
        }

        protected override async Task LoadPageAsync()
        {
            var response = await new WalletsController().IndexAsync();

            // On any other status, _wallet keeps its previous value, which is null on the first
            // load, and the page keeps its generic texts. An empty wallet list also gives null.
            if (response.StatusCode == StatusCode.Completed)
            {
                _wallet = response.Wallets.FirstOrDefault();
            }

            if (_wallet != null)
            {
                Title = string.Format(Localization.SettingsWalletPage.TitleTemplate, _wallet.Name).ToUpper();
                _balanceLabel.Text = string.Format(Localization.SettingsWalletPage.BalanceTemplate, _wallet.Name);
                _balanceValueLabel.Text = _wallet.WalletBalance.PrettyPrice;
                // A missing expiry date leaves the value label without text.
                _balanceExpireValueLabel.Text = _wallet.ExpiresAt?.ToString("dd MMMM yyyy");
                _walletNameLabel.Text = string.Format(Localization.SettingsWalletPage.TitleTemplate, _wallet.Name);

                // The switch is only set from a profile when one exists; with none, a toggle
                // sends nothing.
                if (_runtimeSettings.Session.CurrentUserProfile != null)
                {
                    // For a disabled wallet, the switch is locked and the profile is turned off
                    // through the handler. The handler sets WalletEnabled to false before its
                    // first await, so the line after this block reads false and shows the switch
                    // off.
                    if (_wallet.Disabled)
                    {
                        _walletStatus.IsEnabled = false;
                        WalletStatusSwitchOnToggled(false);
                    }

                    _walletStatus.IsToggled = _runtimeSettings.Session.CurrentUserProfile.WalletEnabled == true;
                }
            }
        }

        private async void WalletStatusSwitchOnToggled(bool value)
        {
            // An unchanged value, or no profile, sends nothing. This also stops loops when the
            // switch is set from code.
            if (_runtimeSettings.Session.CurrentUserProfile == null || _runtimeSettings.Session.CurrentUserProfile.WalletEnabled == value)
            {
                return;
            }

            _runtimeSettings.Session.CurrentUserProfile.WalletEnabled = value;
            
            _cts?.Cancel();
            // The local copy keeps this request's own source, so the check after the await still
            // refers to it even when a later toggle has replaced _cts.
            var cts = _cts = new CancellationTokenSource();

            var req = new Request
            {
                User = _runtimeSettings.Session.CurrentUserProfile,
            };

            var response = await new ProfileController().UpdateAsync(req, cts);

            // A request cancelled by a newer toggle leaves the profile and the switch to that one.
            if (response.StatusCode != StatusCode.Completed && !cts.IsCancellationRequested)
            {
                // On failure, the profile flag and the switch go back to their previous value.
                _runtimeSettings.Session.CurrentUserProfile.WalletEnabled = !value;
                _walletStatus.IsToggled = !value;
            }
        }
    }
}
