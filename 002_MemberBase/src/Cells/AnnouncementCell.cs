/*
 * Announcement row with a star toggle. SetupUI pairs the name label with a LoadingStackLayout that
 * wraps the star button. The button's command flips the model's Starred flag, sends it through
 * StarsController while LoadingLayout waits on the call, and restyles the row. OnModelUpdated
 * applies the same styling from the model when the row is bound.
 */
using System;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.Announcement.Index;

using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;

using Member.Base.Api.Controllers.Tags;

using Member.Base.Api.Models.Serialize.Announcement;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(AnnouncementCell))]
    public class AnnouncementCell : ViewCell
    {
        #region public Button StarButton

        public Button StarButton { get; set; }

        #endregion

        #region public LoadingStackLayout LoadingLayout

        public LoadingStackLayout LoadingLayout { get; set; }

        #endregion

        protected override void SetupUI()
        {
            NameLabel = new Label();
            StarButton = new Button { Command = new Command(StarButtonClick) };

            // LoadingLayout is assigned inside the initializer, so StarButtonClick later waits on
            // this same layout that holds the button.
            StackLayout stack = new StackLayout
                {
                    Children =
                    {
                        NameLabel,
                        (LoadingLayout = new LoadingStackLayout
                        { 
                            Children =
                            {
                                StarButton
                            }
                        })
                    }
                };

            View = stack;
        }

        protected virtual void UpdateStyles(bool starred)
        {
            // ClassId is "Starred" or empty, and the button's StyleId and style class switch
            // between starred and unstarred variants.
            ClassId = starred ? "Starred" : "";

            if (StarButton != null)
            {
                StarButton.StyleId = starred ? "Filled Star Button" : "Empty Star Button";
                StarButton.StyleClass = new[] { starred ? "EscapeCellStarredLoadingStackLayoutButton" : "EscapeCellLoadingStackLayoutButton" };
            }
        }

        protected override void OnModelUpdated(object model)
        {
            var announcement = model as Index;
            NameLabel.Text = UIConfig.ToUpperIfConfigured(announcement.Name);
            UpdateStyles(announcement.Starred);
        }

        protected async void StarButtonClick()
        {
            var announcement = this.Model as Api.Models.Serialize.Announcement.Index;
            // The flag is toggled on the model before the request, so the model holds the new
            // value while the call runs; the styles only change after it completes.
            announcement.Starred = !announcement.Starred;
            await LoadingLayout.WaitFor(new StarsController().StarAnnouncement(announcement.Id, announcement.Starred));
            UpdateStyles(announcement.Starred);
        }
    }
}
