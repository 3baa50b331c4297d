/*
 * Shows booking permissions between the user and each linked client as a list of switch rows under
 * text headers, and saves changes. LoadPageAsync flattens the profile into one list that mixes
 * header strings with Item objects, and the template selector draws each one. Each Item edits a
 * permission list from the profile in place. Toggling one schedules a delayed save that a later
 * toggle in the same section cancels. The save that survives sends the full lists, then runs a
 * background login.
 */
using App.Platform.Forms.Controls;
using App.Platform.Forms.Pages;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Member.Base.Cells;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Profile.Permissions;
using Member.Base.Headers;
using System.Linq;
using Member.Base.Services;
using Member.Base.Services.SettingsService;
using App.Platform.Ioc;
using System.Threading;
using SwitchCell = Member.Base.Cells.SwitchCell;

namespace Member.Base.Pages.Settings
{
    [Provides(typeof(SettingsPermissionsPage))]
    public class SettingsPermissionsPage : AsyncBaseListViewPageWithIntent<EmptyIntent, SwitchCell>
    {
        protected LoadingStackLayout BottomLayout { get; set; }
        protected Api.Models.Serialize.NotificationSettingsSet.Index NotificationsSet { get; set; }

        public static bool IsAvailable { get; set; } = true;
        private sealed class TemplateSelector : DataTemplateSelector
        {
            protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
            {
                // Anything that is not an Item, which here means the header strings, is drawn with
                // the TextHeader template.
                if (item is Item)
                    return _itemTemplate;
                return _separatorTemplate;
            }
            /// <summary>
            /// The switch cell binds "Title" and "IsEnabled" by name to the Item.
            /// </summary>
            private readonly DataTemplate _itemTemplate = new DataTemplate(() => new SwitchCell("Title", "IsEnabled", null, null));
            private readonly DataTemplate _separatorTemplate = new DataTemplate(() => new TextHeader());
        }

        public class Item
        {
            private bool _isEnabled;
            private readonly long _userId;
            private readonly long _clientId;
            /// <summary>
            /// These lists come from the profile and are held by reference. Every Item in a section
            /// gets the same lists, so each toggle changes the list that its siblings will also
            /// send.
            /// </summary>
            protected readonly List<long> _bookFor;
            protected readonly List<long> _emailRedirectionFor;
            private readonly System.Func<CancellationTokenSource> _refreshTokeSource;

            public Item(string title, long userId, long clientId, List<long> bookFor, List<long> emailRedirectionFor, System.Func<CancellationTokenSource> refreshTokeSource)
            {
                Title = title;
                _userId = userId;
                _clientId = clientId;
                _bookFor = bookFor;
                _emailRedirectionFor = emailRedirectionFor;
                _refreshTokeSource = refreshTokeSource;

                // Both lists are assigned before this virtual ControlList call, so an override
                // that returns _emailRedirectionFor finds it already set.
                _isEnabled = ControlList.Contains(clientId);
            }

            protected virtual List<long> ControlList => _bookFor;

            public string Title { get; }

            public bool IsEnabled
            {
                get
                {
                    return _isEnabled;
                }
                set
                {
                    // Setting the same value again changes no list and sends no request.
                    if (_isEnabled == value)
                        return;
                    _isEnabled = value;
                    // Removing first means that turning the switch on leaves a single copy of the
                    // id: with [7], on gives [] and then [7].
                    ControlList.Remove(_clientId);
                    if (value)
                        ControlList.Add(_clientId);

                    // Calling the factory cancels the token it handed out last time. Example:
                    // toggles at 0 s and 1 s in one section; the first task wakes at 1.5 s, sees
                    // the cancellation and returns, and the second sends at 2.5 s.
                    var tokenSource = _refreshTokeSource();
                    var token = tokenSource.Token;

                    Task.Run(async () =>
                    {
                        await Task.Delay(1500);
                        // Cancellation is checked only here, so a request that has already started
                        // is not stopped.
                        if (token.IsCancellationRequested)
                            return;
                        // The request is built when it is sent, so it includes every list edit
                        // made during the delay.
                        await MakeUpdateRequest().ConfigureAwait(false);
                    });
                }
            }

            /// <summary>
            /// Each factory holds one token source in its closure, so the items that share a
            /// factory form one group for cancellation.
            /// </summary>
            public static System.Func<CancellationTokenSource> BuildTokeSourceFactory()
            {
                CancellationTokenSource tokenSource = null;
                return () =>
                {
                    tokenSource?.Cancel();
                    tokenSource = new CancellationTokenSource();
                    return tokenSource;
                };
            }

            private async Task MakeUpdateRequest()
            {
                var request = new Request
                {
                    User = new Request.UserHash
                    {
                        Id = _userId,
                        HashedPermissions = new Request.UserHash.HashedPermissionsHash
                        {
                            Client = new Request.UserHash.HashedPermissionsHash.ClientHash
                            {
                                EmailRedirectionFor = _emailRedirectionFor,
                                BookFor = _bookFor,
                            }
                        }
                    }
                };
                await new ProfileController().PermissionsAsync(request);
                // Runs only after PermissionsAsync has completed.
                await Resolver.Resolve<UserConfigService>().ProceedBackgroundLogin(false);
            }
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();
            Title = Localization.SettingsPage.Permissions.ToUpper();
            ListView.ItemTemplate = new TemplateSelector();
            ListView.HasUnevenRows = true;
        }

        protected override async Task LoadPageAsync()
        {
            var response = await new ProfileController().ShowAsync();
            var user = response?.User;

            var items = new List<object>();
            var refreshTokenSource = Item.BuildTokeSourceFactory();

            // The header for the user's own section comes first; the user-level Items are inserted
            // after it.
            items.Add(string.Format(Localization.SettingsPermissionsPage.WhoCanBookForPattern, Localization.SettingsPermissionsPage.I));
            foreach (var item in user.LinkedClients)
            {
                // Inserting at index + 1 keeps the user-level Items directly under the first
                // header, in LinkedClients order, even though the client sections are already
                // appended. With clients A and B: [H, A, B, H(A), Me, B(A), H(B), Me, A(B)].
                items.Insert(user.LinkedClients.IndexOf(item) + 1, new Item(item.Name, user.Id, item.Id, user.HashedPermissions.BookFor, user.HashedPermissions.EmailRedirectionFor, refreshTokenSource));

                var childRefreshTokenSource = Item.BuildTokeSourceFactory();
                items.Add(string.Format(Localization.SettingsPermissionsPage.WhoCanBookForPattern, item.Name));
                // Here the client is the owner (userId = item.Id) and the user's id is the one
                // toggled, so this switch edits the client's own BookFor list.
                items.Add(new Item(Localization.SettingsPermissionsPage.Me, item.Id, user.Id, item.HashedPermissions.BookFor, item.HashedPermissions.EmailRedirectionFor, childRefreshTokenSource));

                // Except removes the current client, and because it has set semantics it also
                // drops duplicate entries from the result.
                foreach (var otherClient in user.LinkedClients.Except(Enumerable.Repeat(item, 1)))
                {
                    items.Add(new Item(otherClient.Name, item.Id, otherClient.Id, item.HashedPermissions.BookFor, item.HashedPermissions.EmailRedirectionFor, childRefreshTokenSource));
                }
            }

            ItemsSource = items;
        }
    }
}
