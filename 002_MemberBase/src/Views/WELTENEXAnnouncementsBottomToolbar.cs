using System;
using Xamarin.Forms;

namespace Member.Base.Views
{
    /// <summary>
    /// Bottom toolbar with three mutually exclusive announcement filters: fresh, downloaded and
    /// starred. A tap turns its filter on and the others off, or turns it off when it was on, and
    /// then asks the owner to reload through OnFilterChanged.
    /// </summary>
    public class WELTENEXAnnouncementsBottomToolbar : AbsoluteLayout
    {
        public Button FreshButton { get; set; }

        public Button DownloadedButton { get; set; }

        public Button StarredButton { get; set; }

        public bool ShowFresh { get; set; }

        public bool ShowDownloaded { get; set; }

        public bool ShowStarred { get; set; }

        public Action OnFilterChanged { get; set; }

        public WELTENEXAnnouncementsBottomToolbar()
        {
            StyleClass = new[] { "BottomToolbar" };

            FreshButton = new Button { ClassId = "Fresh" };
            DownloadedButton = new Button { ClassId = "Downloaded" };
            StarredButton = new Button { ClassId = "Starred" };

            FreshButton.Command = new Command(() => Select(!ShowFresh, false, false));
            DownloadedButton.Command = new Command(() => Select(false, !ShowDownloaded, false));
            StarredButton.Command = new Command(() => Select(false, false, !ShowStarred));

            Children.Add(FreshButton, new Rectangle(0, 0.5, 30, 30), AbsoluteLayoutFlags.PositionProportional);
            Children.Add(DownloadedButton, new Rectangle(0.5, 0.5, 30, 30), AbsoluteLayoutFlags.PositionProportional);
            Children.Add(StarredButton, new Rectangle(1, 0.5, 30, 30), AbsoluteLayoutFlags.PositionProportional);
        }

        /// <summary>
        /// Marks each button's ClassId with " Selected" while its filter is on.
        /// </summary>
        public virtual void UpdateStyles()
        {
            FreshButton.ClassId = FreshButton.ClassId.Replace(" Selected", "") + (ShowFresh ? " Selected" : "");
            DownloadedButton.ClassId = DownloadedButton.ClassId.Replace(" Selected", "") + (ShowDownloaded ? " Selected" : "");
            StarredButton.ClassId = StarredButton.ClassId.Replace(" Selected", "") + (ShowStarred ? " Selected" : "");
        }

        protected void Reload()
        {
            OnFilterChanged?.Invoke();
        }

        private void Select(bool fresh, bool downloaded, bool starred)
        {
            ShowFresh = fresh;
            ShowDownloaded = downloaded;
            ShowStarred = starred;

            UpdateStyles();
            Reload();
        }
    }
}
