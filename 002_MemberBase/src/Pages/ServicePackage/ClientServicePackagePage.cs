/*
 * Shows one client service package, identified by ModelId, with its title, description, optional
 * expiry, optional price and a buy button. SetupControls creates the labels and layouts, and
 * SetupLayout stacks them in a fixed order. LoadPageAsync then fetches the model, and OnPageLoaded
 * fills the labels and sets what is visible. ModelId has to be set before loading, and a null
 * model marks the page as failed. The buy button passes the loaded Model to PurchaseHelper.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Ioc = App.Platform.Ioc;

namespace Member.Base.Pages.ServicePackage
{

  [Ioc.Provides(typeof(ClientServicePackagePage))]
  public class ClientServicePackagePage : AsyncContentPage
  {
    /// <summary>
    /// The id sent to ShowAsync in LoadPageAsync.
    /// </summary>
    public long ModelId { get; set; }

    /// <summary>
    /// Set by LoadPageAsync from the show response. OnPageLoaded reads it, and so does the buy
    /// command.
    /// </summary>
    public Api.Models.Serialize.ClientServicePackage.Show Model { get; set; }

    /// <summary>
    /// Wraps the buy button so that OnPageLoaded can hide the whole row.
    /// </summary>
    protected StackLayout BuyButtonLayout;

    public Label TitleLabel { get; set; }

    public Label DescriptionLabel { get; set; }

    public Label ExpirationLabel { get; set; }

    public StackLayout ExpirationLayout { get; set; }

    public StackLayout PriceStackLayout { get; set; }

    public Label PriceValueLabel { get; set; }

    public Label PriceTitleLabel { get; set; }

    protected override void SetupControls()
    {
      TitleLabel = new Label
      {
        ClassId = "Title"
      };
      DescriptionLabel = new Label
      {
        StyleClass = new string[1] { "ScrollerLabel" },
        ClassId = "Description"
      };
      ExpirationLabel = new Label
      {
        ClassId = "Expiration"
      };
      PriceTitleLabel = new Label
      {
        ClassId = "PriceTitle"
      };
      PriceValueLabel = new Label
      {
        ClassId = "PriceValue"
      };
      ExpirationLayout = new StackLayout
      {
        ClassId = "Expiration",
        Children =
        { ExpirationLabel }
      };
      PriceStackLayout = new StackLayout
      {
        ClassId = "Price",
        Children =
        { PriceTitleLabel,
          PriceValueLabel
        }
      };
      BuyButtonLayout = new StackLayout
      {
        ClassId = "Buy",
        Children =
        {
          new Button
          {
            ClassId = "Buy",
            Text = Localization.ClientServicePackagePage.BuyButtonTitle,
            Command = new Command(async () =>
            {
              await BuyServicePackage();
            })
          }
        }
      };
    }

    protected async Task BuyServicePackage()
    {
      // Hands the whole loaded client package to the purchase helper rather than its id.
      await Ioc.Resolver.Resolve<PurchaseHelper>().PurchaseServicePackageProduct(Model);
    }

    protected override void SetupLayout()
    {
      base.Content = new StackLayout
      {
        Children =
        { TitleLabel,
          new StackLayout()
          {
            ClassId = "Description",
              Children = { DescriptionLabel }
          },
          ExpirationLayout,
          PriceStackLayout,
          BuyButtonLayout
        }
      };
    }

    protected override async Task LoadPageAsync()
    {
      // The second argument to ShowAsync is null, and only the response's ClientServicePackage is
      // kept.
      Model = (await new Api.Controllers.Services.ClientServicePackagesController().ShowAsync(ModelId, null)).ClientServicePackage;
    }

    protected override void OnPageLoaded()
    {
      // A response with no ClientServicePackage stops here, before any label reads the model.
      if (Model == null)
      {
        OnPageFailed();
        return;
      }
      TitleLabel.Text = Model.ServicePackage.Name;
      DescriptionLabel.Text = Model.ServicePackage.Description;
      if (Model.ServicePackage.Expirable)
      {
        ExpirationLayout.IsVisible = true;
        // Stays empty when the period type is not Month, Week or Day, so the label then ends with
        // the number and a trailing space.
        string periodName = "";
        if (Model.ServicePackage.ExpiresPeriodType == Api.Models.Serialize.ServicePackage.Show.ExpiresPeriodTypeEnum.Month)
        {
          periodName = Localization.ClientServicePackagePage.ExpirationMonthsSuffix;
        }
        else if (Model.ServicePackage.ExpiresPeriodType == Api.Models.Serialize.ServicePackage.Show.ExpiresPeriodTypeEnum.Week)
        {
          periodName = Localization.ClientServicePackagePage.ExpirationWeeksSuffix;
        }
        else if (Model.ServicePackage.ExpiresPeriodType == Api.Models.Serialize.ServicePackage.Show.ExpiresPeriodTypeEnum.Day)
        {
          periodName = Localization.ClientServicePackagePage.ExpirationDaysSuffix;
        }
        // For example, ExpiresIn 3 with a Month period gives the title, ": 3 " and the localized
        // months suffix.
        ExpirationLabel.Text = Localization.ClientServicePackagePage.ExpirationLabelTitle + ": " + Model.ServicePackage.ExpiresIn + " " + periodName;
      }
      else
      {
        ExpirationLayout.IsVisible = false;
      }

      if (Model.ServicePackage.Price != null)
      {
        PriceStackLayout.IsVisible = true;
        PriceTitleLabel.Text = Localization.ClientServicePackagePage.PriceLabelTitle;
        // A custom price is shown in preference to the list price. The list price is used when
        // there is no custom price or its PrettyPrice is null.
        PriceValueLabel.Text = (Model.ServicePackage.CustomPrice?.PrettyPrice) ?? Model.ServicePackage.Price.PrettyPrice;
      }
      else
      {
        PriceStackLayout.IsVisible = false;
      }

      // Buying is offered only when pause allowance is off, a price exists, the package is not
      // disabled and its UserVisibility includes Client. If any one of these fails, the button row
      // is hidden.
      BuyButtonLayout.IsVisible = (Model.ServicePackage.PauseAllowanceEnabled == false && Model.ServicePackage.Price != null && Model.ServicePackage.Disabled == false &&
        Model.ServicePackage.UserVisibility.Contains(Api.Models.Serialize.UserVisibility.Index.Client));
    }
  }
}
