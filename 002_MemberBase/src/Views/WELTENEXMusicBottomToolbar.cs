/*
 * Extends the announcements toolbar with a fourth Music filter and makes the four filters
 * exclusive. Each button toggles its own flag, clears the other three, updates the selected
 * styling and reloads. The commands set here replace any that the inherited buttons carried. The
 * children are then rebuilt so that the four 30 by 30 buttons sit at proportional x positions 0,
 * 0.33, 0.66 and 1, centred vertically.
 */
using Brasalia.Core;
using Xamarin.Forms;

namespace Member.Base.Views
{
    public class WELTENEXMusicBottomToolbar : WELTENEXAnnouncementsBottomToolbar
    {
        public Button MusicButton { get; set; }

        public bool ShowMusic { get; set; }

        public WELTENEXMusicBottomToolbar()
        {
            MusicButton = new Button { ClassId = "Music" };

            DownloadedButton.Command = new Command(() =>
            {
                // Pressing the active filter again turns it off, which leaves no filter selected.
                ShowDownloaded = !ShowDownloaded;

                ShowMusic = false;
                ShowFresh = false;
                ShowStarred = false;

                UpdateStyles();
                Reload();
            });

            FreshButton.Command = new Command(() =>
            {
                ShowFresh = !ShowFresh;

                ShowMusic = false;
                ShowDownloaded = false;
                ShowStarred = false;

                UpdateStyles();
                Reload();
            });

            MusicButton.Command = new Command(() =>
            {
                ShowMusic = !ShowMusic;

                ShowDownloaded = false;
                ShowFresh = false;
                ShowStarred = false;

                UpdateStyles();
                Reload();
            });

            StarredButton.Command = new Command(() =>
            {
                ShowStarred = !ShowStarred;

                ShowDownloaded = false;
                ShowMusic = false;
                ShowFresh = false;

                UpdateStyles();
                Reload();
            });

            // Removes the base layout's own placement, so that only the four buttons positioned
            // below remain.
            Children.Clear();

            // PositionProportional makes x and y fractions of the toolbar while width and height
            // stay absolute.
            Children.Add(FreshButton, new Rectangle(0, 0.5, 30, 30), AbsoluteLayoutFlags.PositionProportional);
            Children.Add(DownloadedButton, new Rectangle(0.33, 0.5, 30, 30), AbsoluteLayoutFlags.PositionProportional);
            Children.Add(MusicButton, new Rectangle(0.66, 0.5, 30, 30), AbsoluteLayoutFlags.PositionProportional);
            Children.Add(StarredButton, new Rectangle(1, 0.5, 30, 30), AbsoluteLayoutFlags.PositionProportional);
        }

        public override void UpdateStyles()
        {
            base.UpdateStyles();

            // Stripping " Selected" before adding it keeps the suffix from piling up. For example,
            // "Music Selected" goes back to "Music" when ShowMusic turns false.
            MusicButton.ClassId =
                MusicButton.ClassId.Replace(" Selected", "") + (ShowMusic ? " Selected" : "");
        }
    }
}
