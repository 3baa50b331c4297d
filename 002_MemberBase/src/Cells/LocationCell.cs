/*
 * Sets up its label once in SetupUI and refills it from each bound location in OnModelUpdated, so
 * recycled cells show the current location.
 */
using App.Platform.Ioc;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// List cell of a club location: its name beside a navigation arrow.
    /// </summary>
    [Provides(typeof(LocationCell))]
    public class LocationCell : ViewCell
    {
        protected override void SetupUI()
        {
            NameLabel = new Label { StyleClass = new[] { "LocationCellStackLayoutLabel" } };

            View = new StackLayout
            {
                StyleClass = new[] { "LocationCellStackLayout" },
                Children = { NameLabel, GetArrowImage() }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            // The cast throws if the bound model is not a location Index; the name goes through
            // ToUpperIfConfigured before display.
            var location = (Brasalia.Core.Api.Models.Serialize.Location.Index)model;
            NameLabel.Text = UIConfig.ToUpperIfConfigured(location.Name);
        }
    }
}
