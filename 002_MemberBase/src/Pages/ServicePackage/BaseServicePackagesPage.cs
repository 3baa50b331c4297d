/*
 * Lists either service packages or top-up products on one page, with IsTopups choosing which.
 * LoadPageAsync first fills the bottom bar's payment options, then fetches the user's wallets and
 * keeps the first one. It then loads top-ups, or loads packages and optionally filters them by
 * IsSubscribablePackages. A tapped package opens the client packages page when already subscribed,
 * raises a low-balance alert that can switch the page to top-ups, or opens the package page with
 * the chosen payment provider. Choosing a payment option flips IsTopups and calls UpdateView, so
 * IsTopups is the state that all of these paths share.
 */
using System.Linq;
using System.Threading.Tasks;
using Member.Base.Commands;
using Member.Base.Services;
using Ioc = App.Platform.Ioc;

namespace Member.Base.Pages.ServicePackage
{

  public class BaseServicePackagesPage : AsyncBaseListViewPage<Cells.ServicePackageCell>
  {
    /// <summary>
    /// Decides whether LoadPageAsync fetches top-ups or packages, and whether SetupBottomBar
    /// preselects "TOP UP" or the second payment option.
    /// </summary>
    public bool IsTopups { get; set; }

    /// <summary>
    /// Null keeps every package. A value keeps only packages whose Subscribable equals it, and true
    /// also titles the page "MEMBERSHIPS".
    /// </summary>
    public bool? IsSubscribablePackages { get; set; }

    /// <summary>
    /// Sent unchanged as the TagIds filter of the packages request.
    /// </summary>
    public long[] DefaultTagIds { get; set; }

    protected string PaymentOption;

    /// <summary>
    /// Slot 0 is fixed at "TOP UP" in SetupControls. Slot 1 stays null until SetupBottomBar sets it
    /// to "WALLET" or "PAY BY CC".
    /// </summary>
    protected string[] PaymentOptions;

    /// <summary>
    /// Holds the category title taken in UpdateView, so LoadPageAsync can restore it after a top-up
    /// title has replaced it.
    /// </summary>
    protected string MainTitle;

    /// <summary>
    /// The first wallet from the last load, or null when the user has none. OnItemTapped checks the
    /// balance only when this is set.
    /// </summary>
    private Api.Models.Serialize.Wallet.Index _wallet;

    /// <summary>
    /// Not assigned in this class. UpdateView, OnItemTapped, SetupBottomBar and
    /// PreparePackagesRequest all dereference it, so it must be set before they run.
    /// </summary>
    protected IRuntimeSettingsService RuntimeSettings;

    protected bool IsInitialized;

    protected override void SetupControls()
    {
      base.SetupControls();
      PaymentOptions = new string[2] { "TOP UP", null };
    }

    public override void UpdateView()
    {
      // Uses the current service category's member-app name and falls back to the localized title
      // when there is no current category or the name is null.
      Title = RuntimeSettings.ServiceCategories.Current?.NameInMemberApp ?? Localization.ServicePackagesPage.Title;
      SearchBar.Placeholder = Localization.ServicePackagesPage.SearchPlaceholder;
      MainTitle = Title;
      ListView.ItemsSource = null;
      base.UpdateView();
    }

    protected override async Task OnItemTapped(object item)
    {
      Api.Models.Serialize.ServicePackage.Index package = item as Api.Models.Serialize.ServicePackage.Index;
      if (package != null)
      {
        // Subscribed is compared with true, so both null and false continue to the purchase path.
        if (package.Subscribed == true)
        {
          new PushNavigationCommand<ClientServicePackagesPage>(Navigation, null).Execute(null);
          return;
        }
        Api.Models.PaymentProvider provider = Api.Models.PaymentProvider.None;
        Api.Models.Serialize.Profile.Form userProfile = RuntimeSettings.Session.CurrentUserProfile;
        Api.Models.Serialize.Club.WalletSettings walletSettings = RuntimeSettings.Session.CurrentClubSettings.WalletSettings;
        // The wallet is used only for non-subscribable packages, and only when the club and the
        // user both have wallets enabled and a wallet was loaded. In every other case the provider
        // stays None.
        if (!package.Subscribable && walletSettings?.WalletEnabled == true && userProfile.WalletEnabled == true && _wallet != null)
        {
          provider = Api.Models.PaymentProvider.Wallet;
          App.Platform.Api.Fields.Money price = Ioc.Resolver.Resolve<PurchaseHelper>().GetCorrectPrice(package);
          // For example, a balance of 10 and a price of 12.5 give -2.5, which shows the alert. A
          // balance equal to the price gives 0 and goes on to the package page.
          if (_wallet.Amount - price.Amount < 0f)
          {
            // The accept button carries the confirm label, so a true result switches the list to
            // top-ups.
            if (await DisplayAlert(Localization.ServicePackagesPage.NoBalanceAlert.Title, Localization.ServicePackagesPage.NoBalanceAlert.Text,
              Localization.ServicePackagesPage.NoBalanceAlert.ConfirmButton, Localization.ServicePackagesPage.NoBalanceAlert.CancelButton))
            {
              IsTopups = true;
              UpdateView();
            }
            return;
          }
        }
        // The package page receives the id, the subscribable flag, the list model and the provider
        // picked above.
        new PushNavigationCommand<ServicePackagePage>(Navigation, delegate (ServicePackagePage page)
        {
          page.ModelId = package.Id;
          page.Subscribable = package.Subscribable;
          page.Index = package;
          page.MainPaymentProvider = provider;
        }).Execute(null);
      }
      else
      {
        // Items that are neither packages nor top-up products do nothing when tapped.
        Api.Models.Serialize.TopupProduct.Index topup = item as Api.Models.Serialize.TopupProduct.Index;
        if (topup != null)
          new PushNavigationCommand<ServicePackagePage>(Navigation, delegate (ServicePackagePage page)
          {
            page.TopupModel = topup;
          }).Execute(null);
      }
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      IsInitialized = true;
    }

    protected override void SetupListViewHeader()
    {
      ListView.Header = SearchBar;
    }

    protected override async Task LoadPageAsync()
    {
      SetupBottomBar();
      // The wallet is fetched again on every load, before the branch, so the balance checked in
      // OnItemTapped comes from the latest load.
      Api.Models.Serialize.Users.Wallets.Response response = await new Api.Controllers.Users.WalletsController().IndexAsync();
      _wallet = response.Wallets.FirstOrDefault();
      if (IsTopups)
      {
        Title = Localization.ServicePackagesPage.TopupsTitle;
        await LoadTopups();
      }
      else
      {
        // Restores MainTitle, because an earlier top-up load may have overwritten Title.
        Title = IsSubscribablePackages == true ? "MEMBERSHIPS" : MainTitle;
        await LoadPackages();
      }
    }

    private async Task LoadPackages()
    {
      Api.Models.ServicePackages.Index.Request request = PreparePackagesRequest();
      Api.Models.ServicePackages.Index.Response response = await new Api.Controllers.Services.ServicePackagesController().IndexAsync(request);
      if (IsSubscribablePackages.HasValue)
      {
        // Where is deferred, so IsSubscribablePackages is read again each time the result is
        // enumerated, not at this assignment.
        ItemsSource = response.ServicePackages.Where((Api.Models.Serialize.ServicePackage.Index p) => p.Subscribable == IsSubscribablePackages.Value);
      }
      else
      {
        ItemsSource = response.ServicePackages;
      }
    }

    private async Task LoadTopups()
    {
      Api.Models.Serialize.Products.Index.Request request = PrepareTopupsRequest();
      Api.Models.Serialize.Products.Index.Response response = await new Api.Controllers.Products.ProductsController().IndexAsync(request);
      // Top-ups are put straight on ListView.ItemsSource, while packages go through the
      // ItemsSource member of the base page.
      ListView.ItemsSource = response.TopupProducts;
    }

    protected virtual Api.Models.ServicePackages.Index.Request PreparePackagesRequest()
    {
      return new Api.Models.ServicePackages.Index.Request
      {
        UnifiedFilters = new Api.Models.ServicePackages.Index.Request.UnifiedFiltersHash
        {
          Fulltext = SearchBar.Text,
          ServiceCategoryId = RuntimeSettings.ServiceCategories.Current?.Id,
          LocationId = RuntimeSettings.Locations.Current.RealId,
          TagIds = DefaultTagIds
        },
        UnifiedSorting = new Api.Models.ServicePackages.Index.Request.UnifiedSortingHash
        {
          Position = new bool?(true)
        }
      };
    }

    protected Api.Models.Serialize.Products.Index.Request PrepareTopupsRequest()
    {
      return new Api.Models.Serialize.Products.Index.Request
      {
        UnifiedFilters = new Api.Models.Serialize.Products.Index.UnifiedFilters
        {
          Fulltext = SearchBar.Text
        }
      };
    }

    protected virtual void SetupBottomBar()
    {
      // A missing WalletSettings counts as disabled. Only a club and a user that both have wallets
      // enabled get "WALLET". Every other combination gets "PAY BY CC".
      if (RuntimeSettings.Session.CurrentClubSettings.WalletSettings?.WalletEnabled ?? false)
      {
        if (RuntimeSettings.Session.CurrentUserProfile.WalletEnabled == true)
        {
          PaymentOptions[1] = "WALLET";
        }
        else
        {
          PaymentOptions[1] = "PAY BY CC";
        }
      }
      else
      {
        PaymentOptions[1] = "PAY BY CC";
      }
      // Top-up mode preselects "TOP UP". Package mode preselects the wallet or card option chosen
      // just above.
      PaymentOption = (IsTopups ? PaymentOptions[0] : PaymentOptions[1]);
      BottomToolbar?.Update();
    }

    protected void OnPaymentOptionChanged(string paymentOption)
    {
      // Selecting "TOP UP" always clears the list and refreshes. Selecting "WALLET" or "PAY BY CC"
      // refreshes only when leaving top-up mode. Switching between those two in package mode only
      // records the choice.
      PaymentOption = paymentOption;
      if (PaymentOption == "TOP UP")
      {
        IsTopups = true;
        ListView.ItemsSource = null;
        UpdateView();
      }
      else if ((PaymentOption == "PAY BY CC" || PaymentOption == "WALLET") && IsTopups)
      {
        IsTopups = false;
        ListView.ItemsSource = null;
        UpdateView();
      }
    }
  }
}
