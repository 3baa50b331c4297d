using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc;
using Xamarin.Essentials;

namespace Member.Base.Pages.Commitment
{
    /// <summary>
    /// The app tutorial: the tutorial images made for the screen's shape, shown like image slides.
    /// It answers no confirmation, so Done only ends it.
    /// </summary>
    [Provides(typeof(TutorialCommitmentPage))]
    public class TutorialCommitmentPage : ImageSlidesCommitmentPage
    {
        public TutorialCommitmentPage()
        {
            // Callers show this page and wait without setting it up, so it sets itself up.
            UpdateView();
        }

        /// <summary>
        /// The set whose aspect ratio (height to width) is nearest the screen's.
        /// </summary>
        protected override IEnumerable<string> Slides
        {
            get
            {
                var display = DeviceDisplay.MainDisplayInfo;
                var ratio = display.Height / display.Width;
                return UIConfig.TutorialAssets?.OrderBy(set => Math.Abs(set.Ratio - ratio)).FirstOrDefault()?.Asset;
            }
        }

        protected override void OnIntentSet()
        {
            base.OnIntentSet();
            Title = Localization.AppTutorial;
        }

        protected override Task<bool> OnAcceptAsync() => Task.FromResult(true);
    }
}
