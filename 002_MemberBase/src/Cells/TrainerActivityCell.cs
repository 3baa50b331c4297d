/*
 * Shows a trainer activity as a row with its service title and an arrow image.
 */
using Member.Base.Api.Models.Serialize.TrainerActivity;
using App.Platform.Forms;
using App.Platform.Ioc;

namespace Member.Base.Cells
{
    [Provides(typeof(TrainerActivityCell))]
    public class TrainerActivityCell : ViewCell
    {
        protected override void SetupUI()
        {
            NameLabel = new Xamarin.Forms.Label
            {
                StyleClass = new[] { "TrainerActivityCellStackLayoutLabel" }
            };

            View = new Xamarin.Forms.StackLayout
            {
                StyleClass = new[] { "TrainerActivityCellStackLayout" },
                Children =
                {
                    NameLabel,
                    GetArrowImage()
                }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            var index = model as Index;
            // The model must be a non-null Index with a non-null Service, or this line throws. The
            // title is upper-cased only when UIConfig is set to do so.
            NameLabel.Text = UIConfig.ToUpperIfConfigured(index.Service.ServiceTitle);
            // StyleId receives the raw service title, not the possibly upper-cased label text.
            View.StyleId = index.Service.ServiceTitle;
        }
    }
}
