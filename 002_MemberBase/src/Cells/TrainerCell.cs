/*
 * Shows a trainer as a row with a round 40x40 cached photo, the trainer's name and an arrow image.
 * When the trainer has no image URL, a bundled placeholder is shown instead.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using Model = Member.Base.Api.Models.Serialize.Trainer.Index;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(TrainerCell))]
    public class TrainerCell : ViewCell
    {
        // A field initializer, so the label exists when the base constructor calls SetupUI.
        public ExtendedLabel TitleLabel = new ExtendedLabel
        {
            StyleClass = new[] { "TrainerCellStackLayoutExtendedLabel" }
        };

        public CachedImage Image { get; set; }

        protected override void SetupUI()
        {
            // CircleTransformation crops the loaded picture to a circle inside the fixed 40x40
            // box.
            Image = new CachedImage
            {
                StyleClass = new[] { "TrainerCellStackLayoutCachedImage" },
                WidthRequest = 40,
                HeightRequest = 40,
                Transformations = new System.Collections.Generic.List<FFImageLoading.Work.ITransformation>
                {
                    new CircleTransformation()
                }
            };

            View = new StackLayout
            {
                StyleClass = new[] { "TrainerCellStackLayout" },
                Children =
                {
                    Image,
                    TitleLabel,
                    GetArrowImage()
                }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            var trainer = model as Model;
            // The model must be a non-null trainer Index, or this line throws.
            TitleLabel.Text = trainer.Name;

            // Covers both a missing Image object and an Image whose Url is null.
            if (trainer.Image?.Url == null)
            {
                // This string converts implicitly to an ImageSource, so it names a local image
                // resource rather than a web address.
                Image.Source = "trainer_profile_image_placeholder";
            }
            else 
            {
                // The Url must be absolute, or System.Uri throws.
                Image.Source = new UriImageSource
                {
                    Uri = new System.Uri(trainer.Image.Url)
                };
            }
        }
    }
}
