using System;
using Member.Base.Views;
using Xamarin.Forms;
using Xunit;

namespace Member.Tests
{
    /// <summary>
    /// The bottom toolbars: buttons shown only with a command, and filters that exclude each other.
    /// </summary>
    [Collection("App")]
    public class BottomToolbarTests
    {
        [Fact]
        public void AButtonShowsOnlyWithACommandAndTheTitleIsTheLabelsText()
        {
            ViewSupport.Start(DateTime.Now);
            var taps = 0;
            var toolbar = new BottomToolbar(new Command(() => taps++), null) { Title = "North" };

            Assert.True(toolbar.LeftButton.IsVisible);
            Assert.False(toolbar.RightButton.IsVisible);
            Assert.Equal("North", toolbar.TitleLabel.Text);

            toolbar.LeftButton.Tap();
            Assert.Equal(1, taps);
        }

        [Fact]
        public void AtMostOneMusicToolbarFilterIsOnAndTappingItAgainTurnsItOff()
        {
            ViewSupport.Start(DateTime.Now);
            var reloads = 0;
            var toolbar = new WELTENEXMusicBottomToolbar { OnFilterChanged = () => reloads++ };

            toolbar.StarredButton.Tap();
            toolbar.MusicButton.Tap();
            Assert.True(toolbar.ShowMusic);
            Assert.False(toolbar.ShowStarred);
            Assert.Equal("Music Selected", toolbar.MusicButton.ClassId);
            Assert.Equal("Starred", toolbar.StarredButton.ClassId);

            toolbar.MusicButton.Tap();
            Assert.False(toolbar.ShowMusic);
            Assert.Equal("Music", toolbar.MusicButton.ClassId);
            Assert.Equal(3, reloads);
        }
    }
}
