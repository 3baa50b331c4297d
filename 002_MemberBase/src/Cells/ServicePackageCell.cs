using App.Platform.Ioc;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    /// <summary>
    /// List cell of a product on sale, a membership package or a wallet top-up: its name and the
    /// price the member pays (a package's custom price before its list price).
    /// </summary>
    [Provides(typeof(ServicePackageCell))]
    public class ServicePackageCell : ViewCell
    {
        public Label PriceLabel { get; set; }

        protected override void SetupUI()
        {
            NameLabel = new Label { StyleClass = new[] { "ServicePackageCellStackLayoutLabel" } };
            PriceLabel = new Label { StyleClass = new[] { "ServicePackageCellStackLayoutPriceLabel" } };

            View = new StackLayout
            {
                StyleClass = new[] { "ServicePackageCellStackLayout" },
                Children = { NameLabel, PriceLabel, GetArrowImage() }
            };
        }

        protected override void OnModelUpdated(object model)
        {
            switch (model)
            {
                case Api.Models.Serialize.ServicePackage.Index package:
                    NameLabel.Text = UIConfig.ToUpperIfConfigured(package.Name);
                    PriceLabel.Text = (package.CustomPrice ?? package.Price)?.PrettyPrice;
                    break;
                case Api.Models.Serialize.TopupProduct.Index topup:
                    NameLabel.Text = UIConfig.ToUpperIfConfigured(topup.Name);
                    PriceLabel.Text = topup.Price?.PrettyPrice;
                    break;
            }
        }
    }
}
