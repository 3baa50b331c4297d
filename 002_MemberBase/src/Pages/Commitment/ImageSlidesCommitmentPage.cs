using System.Collections.Generic;
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Pages.Commitment
{
    /// <summary>
    /// Image slides: the confirmation's images to swipe through; Done confirms that they were
    /// seen. There is nothing to decline.
    /// </summary>
    [Provides(typeof(ImageSlidesCommitmentPage))]
    public class ImageSlidesCommitmentPage : BaseCommitmentPage
    {
        public CarouselView SlidesView { get; set; }

        /// <summary>
        /// The images shown, one a slide.
        /// </summary>
        protected virtual IEnumerable<string> Slides => Confirmation?.ImageUrls;

        protected override void SetupControls()
        {
            base.SetupControls();
            AcceptButton.Text = Localization.Done;
            DeclineButton.IsVisible = false;
        }

        protected override View SetupBodyLayout()
        {
            SlidesView = new CarouselView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var image = new Image { Aspect = Aspect.AspectFit };
                    image.SetBinding(Image.SourceProperty, ".");
                    return image;
                })
            };
            return SlidesView;
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            SlidesView.ItemsSource = Slides;
        }
    }
}
