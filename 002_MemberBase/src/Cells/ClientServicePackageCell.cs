/*
 * Builds the labels once in SetupUI, then refills them in OnModelUpdated each time a package model
 * is bound, so a reused cell shows the new package.
 */
using App.Platform.Ioc;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// List cell of a package the member holds: the package's name and its credits left out of
    /// the total, e.g. "3/10".
    /// </summary>
    [Provides(typeof(ClientServicePackageCell))]
    public class ClientServicePackageCell : ViewCell
    {
        public Label DetailLabel { get; set; }

        protected override void SetupUI()
        {
            NameLabel = new Label { StyleClass = new[] { "ClientServicePackageCellStackLayoutLabel" } };
            DetailLabel = new Label { StyleClass = new[] { "ClientServicePackageCellStackLayoutDetailLabel" } };

            View = new StackLayout
            {
                StyleClass = new[] { "ClientServicePackageCellStackLayout" },
                Children = { NameLabel, DetailLabel, GetArrowImage() }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            // The cast throws if the cell is bound to anything but a package Index. Example:
            // TotalCredits 10 and UsedCredits 7 give "3/10"; the ?. avoids a throw when the
            // package has no ServicePackage.
            var package = (Api.Models.Serialize.ClientServicePackage.Index)model;
            NameLabel.Text = UIConfig.ToUpperIfConfigured(package.ServicePackage?.Name);
            DetailLabel.Text = $"{package.TotalCredits - package.UsedCredits}/{package.TotalCredits}";
        }
    }
}
