/*
 * A music picker page whose tab bar switches one list between the selected songs, the whole
 * library, artists and playlists, all filtered by a search bar with a case-insensitive prefix
 * match. PickSongs seeds the selection, loads a tab and then waits until Done completes its task
 * source with the chosen ids. NestedSongsPage shows an artist's albums or an album's or playlist's
 * songs without a tab bar, and points rootSongsPage at its parent so that selection flags and Done
 * act on the root's list. SelectedTab records which loader the search box should rerun.
 */
using System;
using Xamarin.Essentials;
using App.Platform.Extensions;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using App.Platform.Media.Audio;
using App.Platform.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SearchBar = App.Platform.Forms.Controls.SearchBar;
using ListView = App.Platform.Forms.Controls.ListView;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;

namespace App.Platform.Forms.Pages.Music
{
    public class SongsPage : AsyncPage<SongsPageIntent>
    {
        /// <summary>
        /// The Selected flags in LoadSongs and the result of Done both come from rootSongsPage's
        /// list.
        /// </summary>
        public List<string> SelectedSongs = new List<string>();

        /// <summary>
        /// The constructor sets this to the page itself; NestedSongsPage later replaces it with its
        /// parent.
        /// </summary>
        protected SongsPage rootSongsPage;
        protected SelectedTabEnum SelectedTab = SelectedTabEnum.Current;
        protected TaskCompletionSource<IEnumerable<string>> SelectionCompletionSource;

        private bool albumsSearchSubscribed;

        private SearchBar SearchBar { get; set; }
        private ListView SongsList { get; set; }

        public Button DoneButton { get; set; }
        private StackLayout NoCurrentSongsLayout { get; set; }

        private ImageButton CurrentButton { get; set; }
        private ImageButton SongsButton { get; set; }
        private ImageButton ArtistsButton { get; set; }
        private ImageButton PlaylistsButton { get; set; }
        protected Grid TabBar { get; set; }

        protected override NavigationBarLeftButton LeftButton => NavigationBarLeftButton.None;

        public SongsPage()
        {
            rootSongsPage = this;
        }

        protected override void SetupUI()
        {
            Title = Resolver.Resolve<ILocalization>().ModifyMusic;

            SongsList = new ListView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(() => new ModernSongCell(rootSongsPage)),
                SeparatorVisibility = SeparatorVisibility.None,
            };
            SetupTabBar();

            SearchBar = new SearchBar
            {
                Placeholder = Resolver.Resolve<ILocalization>().SearchMusic
            };
            // Reruns the current tab's loader on every keystroke. When SelectedTab is None, as
            // after LoadAlbums, no case matches and this handler does nothing.
            SearchBar.TextChanged += async (sender, e) =>
            {
                switch (SelectedTab)
                {
                    case SelectedTabEnum.Current:
                        await LoadCurrent();
                        break;
                    case SelectedTabEnum.Songs:
                        await LoadSongs();
                        break;
                    case SelectedTabEnum.Artists:
                        await LoadArtists();
                        break;
                    case SelectedTabEnum.Playlists:
                        await LoadPlaylists();
                        break;
                }
            };

            SongsList.Header = SearchBar;

            NoCurrentSongsLayout = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {
                    new Label
                    {
                        StyleClass = new[] { "StackLayoutLabelNoSongs" },
                        Text = Resolver.Resolve<ILocalization>().NoSongsSelected,
                        VerticalOptions = LayoutOptions.FillAndExpand
                    },
                },
            };

            // The list and the no-songs layout share the same cell, and ShowNoSongsLabel makes
            // only one of them visible.
            var listGrid = new Grid
            {
                Children =
                {
                    SongsList,
                    NoCurrentSongsLayout
                },
            };
            Content = listGrid;

            // The grid gets two rows only when SetupTabBar built a tab bar: the list fills the
            // star row and the bar takes the fixed 80-unit row below it.
            if (TabBar != null)
            {
                listGrid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = 80 },
                };

                listGrid.Children.Add(TabBar, 0, 1);
            }

            DoneButton = new Button
            {
                StyleClass = new[] { "ToolbarLayoutButtonToolbarDoneButton" },
                Command = new Command(Done),
                Text = Resolver.Resolve<ILocalization>().Done
            };

            ToolbarElements.Add(new StackLayout
            {
                Children =
                {
                    DoneButton
                }
            });
            // Styles the tabs for the initial SelectedTab, Current, before anything is loaded.
            UpdateTabBarButtons();
        }

        protected virtual void SetupTabBar()
        {
            CurrentButton = new ImageButton
            {
                StyleClass = new[]
                {
                    "BottomBarImageButtonCurrentButton"
                },
            };
            SongsButton = new ImageButton
            {
                StyleClass = new[]
                {
                    "BottomBarImageButtonSongsButton",
                },
            };
            ArtistsButton = new ImageButton
            {
                StyleClass = new[]
                {
                    "BottomBarImageButtonArtistsButton",
                },
            };
            PlaylistsButton = new ImageButton
            {
                StyleClass = new[]
                {
                    "BottomBarImageButtonPlaylistsButton",
                },
            };
            CurrentButton.Command = new Command(async () => await LoadCurrent());
            SongsButton.Command = new Command(async () => await LoadSongs());
            ArtistsButton.Command = new Command(async () => await LoadArtists());
            PlaylistsButton.Command = new Command(async () => await LoadPlaylists());

            TabBar = new Grid
            {
                StyleClass = new[]
                {
                    "StackLayoutStackLayoutBottomBar"
                }
            };

            // Add without coordinates puts the Current button in column 0, row 0, next to Songs in
            // column 1.
            TabBar.Children.Add(CurrentButton);
            TabBar.Children.Add(SongsButton, 1, 0);

            // The Artists and Playlists buttons are created on every platform, so
            // UpdateTabBarButtons can style them, but they are placed in the bar only on iOS.
            if (Device.RuntimePlatform == Device.iOS)
            {
                TabBar.Children.Add(ArtistsButton, 2, 0);
                TabBar.Children.Add(PlaylistsButton, 3, 0);
            }
        }

        protected bool SearchFilter(string name)
        {
            // A null search text becomes an empty prefix, which every name matches. Example: the
            // text "ab" matches "Abbey Road" but not "The Abbey".
            return name.ToLower().StartsWith((SearchBar.Text ?? string.Empty).ToLower());
        }

        protected void ShowNoSongsLabel(bool show)
        {
            NoCurrentSongsLayout.IsVisible = show;
            SongsList.IsVisible = !NoCurrentSongsLayout.IsVisible;
        }

        protected async Task LoadCurrent()
        {
            SelectedTab = SelectedTabEnum.Current;
            // Queries the whole library, then keeps the songs whose ids are in this page's
            // SelectedSongs, marking each one as selected.
            var items = (await Resolver.Resolve<IAudioLibrary>()
                .QuerySongsAsync())
                .Where(song => SelectedSongs.Contains(song.Id))
                .Where(song => SearchFilter(song.Title))
                .Select(song => new SongWtihSelectedStatus
                {
                    Song = song,
                    Selected = true,
                })
                .ToList();

            SongsList.ItemsSource = items;
            // The empty-selection message appears only when nothing is selected and no search is
            // typed; a search with no match just shows an empty list.
            ShowNoSongsLabel(items.Count == 0 && string.IsNullOrEmpty(SearchBar.Text));
            UpdateTabBarButtons();
        }

        protected async Task LoadSongs()
        {
            SelectedTab = SelectedTabEnum.Songs;
            IEnumerable<Song> songs = null;
            // No intent, as on the root page, means every song; a nested page's album or playlist
            // narrows the query.
            if (Intent == null)
            {
                songs = await Resolver.Resolve<IAudioLibrary>().QuerySongsAsync();
            }
            else if (Intent.Album != null)
            {
                songs = await Resolver.Resolve<IAudioLibrary>().QuerySongsAsync(Intent.Album);
            }
            else if (Intent.Playlist != null)
            {
                songs = await Resolver.Resolve<IAudioLibrary>().QuerySongsAsync(Intent.Playlist);
            }

            // The sequence is left lazy, so the search filter and the Selected flags are evaluated
            // when the list enumerates it. Selected is checked against the root's list.
            SongsList.ItemsSource = songs
                .Where(song => SearchFilter(song.Title))
                .Select(song => new SongWtihSelectedStatus
                {
                    Song = song,
                    Selected = rootSongsPage.SelectedSongs.Contains(song.Id),
                });
            ShowNoSongsLabel(false);
            UpdateTabBarButtons();
        }

        protected async Task LoadArtists()
        {
            SelectedTab = SelectedTabEnum.Artists;
            var artists = (await Resolver.Resolve<IAudioLibrary>()
                .QueryArtistsAsync())
                .Where(artist => SearchFilter(artist.Title));

            SongsList.ItemsSource = artists;
            ShowNoSongsLabel(false);
            UpdateTabBarButtons();
        }

        protected async Task LoadPlaylists()
        {
            SelectedTab = SelectedTabEnum.Playlists;
            var playlists = (await Resolver.Resolve<IAudioLibrary>()
                .QueryPlaylistsAsync())
                .Where(playlist => SearchFilter(playlist.Title));

            SongsList.ItemsSource = playlists;
            ShowNoSongsLabel(false);
            UpdateTabBarButtons();
        }

        protected async Task LoadAlbums()
        {
            // The album search handler is attached only once per page. It runs alongside the tab
            // handler, which ignores the None tab set below.
            if (!albumsSearchSubscribed)
            {
                albumsSearchSubscribed = true;
                SearchBar.TextChanged += async (sender, e) =>
                {
                    await LoadAlbums();
                };
            }
            // None leaves every tab unselected and stops the tab-switch handler from reloading a
            // different view on search. UpdateTabBarButtons is not called here.
            SelectedTab = SelectedTabEnum.None;
            var albums = (await Resolver.Resolve<IAudioLibrary>()
                .QueryAlbumsAsync(Intent.Artist))
                .Where(album => SearchFilter(album.Title));

            SongsList.ItemsSource = albums;
            ShowNoSongsLabel(false);
        }

        protected void Done()
        {
            try
            {
                // TrySetResult hands back the root's SelectedSongs list itself, and a second Done
                // returns false instead of throwing.
                rootSongsPage.SelectionCompletionSource.TrySetResult(rootSongsPage.SelectedSongs);
            }
            catch (Exception ignored)
            {
            }
        }

        public async Task<IEnumerable<string>> PickSongs(IEnumerable<string> currentSelectedIds)
        {
            // When ids are given, the picker opens on the Current tab; when there are none, it
            // opens on the full song list.
            SelectedSongs.Clear();
            SelectedSongs.AddRange(currentSelectedIds);
            if (SelectedSongs.Count > 0)
            {
                await LoadCurrent();
            }
            else
            {
                await LoadSongs();
            }
            // The completion source is created only after the first load finishes, and the
            // returned task completes when Done sets its result.
            SelectionCompletionSource = new TaskCompletionSource<IEnumerable<string>>();
            return await SelectionCompletionSource.Task;
        }

        protected virtual void UpdateTabBarButtons()
        {
            // Each button gets a one-class array, using the Selected variant only for the active
            // tab; SelectedTab None leaves all four unselected.
            CurrentButton.StyleClass = new[] { SelectedTab == SelectedTabEnum.Current ? "BottomBarImageButtonCurrentButtonSelected" : "BottomBarImageButtonCurrentButton" };
            SongsButton.StyleClass = new[] { SelectedTab == SelectedTabEnum.Songs ? "BottomBarImageButtonSongsButtonSelected" : "BottomBarImageButtonSongsButton" };
            ArtistsButton.StyleClass = new[] { SelectedTab == SelectedTabEnum.Artists ? "BottomBarImageButtonArtistsButtonSelected" : "BottomBarImageButtonArtistsButton" };
            PlaylistsButton.StyleClass = new[] { SelectedTab == SelectedTabEnum.Playlists ? "BottomBarImageButtonPlaylistsButtonSelected" : "BottomBarImageButtonPlaylistsButton" };
        }

        /// <summary>
        /// An artist leads to its albums, and an album or playlist leads to its songs, checked in
        /// that order when more than one is set.
        /// </summary>
        protected override async Task LoadPageAsync()
        {
            // The root page has no intent; it, like an intent with none of the three fields,
            // loads nothing here.
            if (Intent?.Artist != null)
            {
                await LoadAlbums();
            }
            else if (Intent?.Album != null)
            {
                await LoadSongs();
            }
            else if (Intent?.Playlist != null)
            {
                await LoadSongs();
            }
        }

        protected enum SelectedTabEnum
        {
            None,
            Current,
            Songs,
            Artists,
            Playlists,
        }
    }

    public class NestedSongsPage : SongsPage
    {
        /// <summary>
        /// The base constructor has already pointed rootSongsPage at this page. It is replaced here
        /// so that Done and the Selected flags work on the parent's selection, and the title and
        /// Done text are copied from the parent.
        /// </summary>
        public NestedSongsPage(SongsPage parent)
        {
            rootSongsPage = parent;
            Title = rootSongsPage.Title;
            DoneButton.Text = rootSongsPage.DoneButton.Text;
        }

        /// <summary>
        /// Builds no buttons and leaves TabBar null, so SetupUI adds no tab row.
        /// </summary>
        protected override void SetupTabBar()
        {
        }

        /// <summary>
        /// Left empty because no tab buttons exist here for the base version to style.
        /// </summary>
        protected override void UpdateTabBarButtons()
        {
        }
    }
}
