/*
 * Builds a row of a label and an arrow and fills the label with a service model's title, passed
 * through UIConfig.ToUpperIfConfigured.
 */
using App.Platform.Ioc;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// List cell of a class type: its title beside a navigation arrow.
    /// </summary>
    [Provides(typeof(ServiceCell))]
    public class ServiceCell : ViewCell
    {
        protected override void SetupUI()
        {
            NameLabel = new Label { StyleClass = new[] { "ServiceCellStackLayoutLabel" } };

            View = new StackLayout
            {
                StyleClass = new[] { "ServiceCellStackLayout" },
                Children = { NameLabel, GetArrowImage() }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            // The hard cast throws InvalidCastException for any other model type, and a null model
            // fails on the next line.
            var service = (Api.Models.Serialize.Service.Index)model;
            NameLabel.Text = UIConfig.ToUpperIfConfigured(service.ServiceTitle);
        }
    }
}
