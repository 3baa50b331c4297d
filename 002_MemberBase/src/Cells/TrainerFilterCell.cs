/*
 * Shows a trainer in a filter list as a circular image beside the name, with no arrow image.
 */
using System;
using Member.Base.Api.Models.Serialize.Trainer;
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.Trainer.Index;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    [Provides(typeof(TrainerFilterCell))]
    public class TrainerFilterCell : ViewCell
    {
        public CircleImage Image { get; set; }

        public TrainerFilterCell()
        {
        }

        protected override void SetupUI()
        {
            NameLabel = new Label
            {
                StyleClass = new[] { "TrainerFilterCellStackLayoutLabel" }
            };

            Image = new CircleImage
            {
                StyleClass = new[] { "TrainerFilterCellStackLayoutCircleImage" }
            };

            View = new StackLayout
            {
                StyleClass = new[] { "TrainerFilterCellStackLayout" },
                Children =
                {
                    Image,
                    NameLabel
                }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            Index trainer = model as Index;
            // The model must be a non-null trainer Index, or this line throws. The name is
            // upper-cased only when UIConfig is set to do so.
            NameLabel.Text = UIConfig.ToUpperIfConfigured(trainer.Name);

            if (trainer.Image?.Url != null)
            {
                // The URL string is assigned directly and goes through ImageSource's implicit
                // string conversion. An absolute http address becomes a URI source, and anything
                // else is treated as a file name.
                Image.Source = trainer.Image.Url;
            }
            else
            {
                Image.Source = "trainer_profile_image_placeholder";
            }
        }
    }
}
