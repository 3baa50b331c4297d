/*
 * Renders one row of a songs list: either a selectable song, or an artist, album or playlist that
 * opens a nested songs page. OnModelUpdated fills the uppercased labels and shows the selection
 * button only for songs. A single command, wired to both a tap on the row and the button, toggles
 * a song's Selected flag and its id in the owning page's SelectedSongs, or pushes a
 * NestedSongsPage with an intent naming the tapped artist, album or playlist.
 */
using System.Windows.Input;
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Helpers;
using App.Platform.Media.Audio;
using Xamarin.Forms;

namespace App.Platform.Forms.Pages.Music
{
    /// <summary>
    /// The selection flag lives on the model, so a reused cell redraws the right state in
    /// OnModelUpdated.
    /// </summary>
    class SongWtihSelectedStatus
    {
        public Song Song { get; set; }
        public bool Selected { get; set; }
    }

    public class ModernSongCell : ViewCell
    {
        /// <summary>
        /// Style classes are joined from type names, here
        /// ModernSongCellStackLayoutStackLayoutLabelTitle.
        /// </summary>
        protected Label TitleLabel = new Label { StyleClass = new[] { $"{nameof(ModernSongCell)}{nameof(StackLayout)}{nameof(StackLayout)}{nameof(Label)}Title" } };
        protected Label ArtistLabel = new Label { StyleClass = new[] { $"{nameof(ModernSongCell)}{nameof(StackLayout)}{nameof(StackLayout)}{nameof(Label)}Artist" } };
        protected ImageButton SelectionButton = new ImageButton();

        SongWtihSelectedStatus songWtihSelectedStatus;

        readonly SongsPage rootSongsPage;

        public ModernSongCell(SongsPage page)
        {
            rootSongsPage = page;
            StackLayout stackLayout = new StackLayout { StyleClass = new[] { $"{nameof(ModernSongCell)}{nameof(StackLayout)}" } };
            stackLayout.Children.Add(new StackLayout { StyleClass = new[] { $"{nameof(ModernSongCell)}{nameof(StackLayout)}{nameof(StackLayout)}" }, Children = { ArtistLabel, TitleLabel } });
            stackLayout.Children.Add(SelectionButton);
            View = stackLayout;

            ICommand cmd = new Command((sender) =>
            {
                // Tests Model but edits songWtihSelectedStatus, so it relies on OnModelUpdated
                // having stored that same object first.
                if(Model is SongWtihSelectedStatus) 
                {
                    songWtihSelectedStatus.Selected = !songWtihSelectedStatus.Selected;

                    // The id is added on select and removed on deselect, so SelectedSongs follows
                    // the flags.
                    if (songWtihSelectedStatus.Selected)
                    {
                        NavigableElementHelper.SetStyleClass(SelectionButton, "ModernSongCellSelectedButtonSelection");
                        rootSongsPage.SelectedSongs.Add(songWtihSelectedStatus.Song.Id);
                    }
                    else
                    {
                        NavigableElementHelper.SetStyleClass(SelectionButton, "ModernSongCellButtonSelection");
                        rootSongsPage.SelectedSongs.Remove(songWtihSelectedStatus.Song.Id);
                    }
                } 
                else if(Model is Artist)
                {
                    // Each intent sets one of its three members and leaves the others null.
                    PushNestedPage(new SongsPageIntent { Artist = Model as Artist });

                }
                else if(Model is Album)
                {
                    PushNestedPage(new SongsPageIntent { Album = Model as Album });

                }
                else if(Model is Playlist)
                {
                    PushNestedPage(new SongsPageIntent { Playlist = Model as Playlist });
                }
            });

            View.GestureRecognizers.Add(new TapGestureRecognizer { Command = cmd });
            SelectionButton.Command = cmd;
        }

        protected void PushNestedPage(SongsPageIntent intent)
        {
            // Each push builds a new NestedSongsPage from the root page and navigates through the
            // root page's Navigation.
            new NavigationCommand<SongsPageIntent, SongsPage>(rootSongsPage.Navigation, new NestedSongsPage(rootSongsPage), true) { DoNotCachePage = false }.Execute(intent);
        }

        protected override void OnModelUpdated(object model)
        {
            base.OnModelUpdated(model);

            if(model is SongWtihSelectedStatus selectedStatus)
            {
                songWtihSelectedStatus = selectedStatus;
                // Titles and artist names are expected to be non-null.
                TitleLabel.Text = songWtihSelectedStatus.Song.Title.ToUpper();
                ArtistLabel.Text = songWtihSelectedStatus.Song.Artist.ToUpper();
                SelectionButton.IsVisible = true;
                NavigableElementHelper.SetStyleClass(SelectionButton, songWtihSelectedStatus.Selected ? "ModernSongCellSelectedButtonSelection" : "ModernSongCellButtonSelection");
            }
            else if(model is Artist artist)
            {
                TitleLabel.Text = artist.Title.ToUpper();
                // Non-song rows clear the second label and hide the button, since they are opened
                // rather than selected.
                ArtistLabel.Text = "";
                SelectionButton.IsVisible = false;
            }
            else if(model is Album album)
            {
                TitleLabel.Text = album.Title.ToUpper();
                ArtistLabel.Text = "";
                SelectionButton.IsVisible = false;
            }
            else if(model is Playlist playlist)
            {
                TitleLabel.Text = playlist.Title.ToUpper();
                ArtistLabel.Text = "";
                SelectionButton.IsVisible = false;
            }
        }
    }
}
