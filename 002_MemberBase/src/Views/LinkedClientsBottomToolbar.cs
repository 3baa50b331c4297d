using System;
using System.Linq;
using System.Windows.Input;
using App.Platform.Ioc;
using Member.Base.Services;
using Xamarin.Forms;
using Client = Member.Base.Api.Models.Serialize.Client;

namespace Member.Base.Views
{
    /// <summary>
    /// Bottom toolbar that lets a member with linked clients choose whom to book for: the title
    /// names the current client and the right button opens the list of them.
    /// </summary>
    public class LinkedClientsBottomToolbar : BottomToolbar
    {
        public Action<Client.Index> OnBookingClientChanged { get; set; }

        public LinkedClientsBottomToolbar() : this(null, null)
        {
        }

        public LinkedClientsBottomToolbar(ICommand leftCommand, ICommand rightCommand) : base(leftCommand, rightCommand)
        {
            RightButton.Command = rightCommand ?? new Command(ShowLinkedClientsMenu);
            UpdateTitleLabelText();
        }

        /// <summary>
        /// The choice is offered only when there is more than one client to book for; otherwise
        /// the title and the button are hidden.
        /// </summary>
        public void UpdateTitleLabelText()
        {
            var linkedClients = Resolver.Resolve<IRuntimeSettingsService>().LinkedClients;
            var hasChoice = linkedClients.All?.Count > 1;

            TitleLabel.Text = hasChoice ? linkedClients.Current?.Name : null;
            RightButton.IsVisible = hasChoice;
        }

        protected async void ShowLinkedClientsMenu()
        {
            var linkedClients = Resolver.Resolve<IRuntimeSettingsService>().LinkedClients;

            var menu = new Submenu
            {
                Entries = linkedClients.All
                    .Select(client => new Submenu.SubmenuItem
                    {
                        Title = client.Name,
                        StyleClass = client == linkedClients.Current ? "SubmenuItemButtonSelected" : "SubmenuItemButton",
                        Command = new Command(() => BookingClientChanged(client))
                    })
                    .ToList()
            };
            await menu.ShowAsync();
        }

        protected void BookingClientChanged(Client.Index client)
        {
            Resolver.Resolve<IRuntimeSettingsService>().LinkedClients.Current = client;
            UpdateTitleLabelText();
            OnBookingClientChanged?.Invoke(client);
        }
    }
}
