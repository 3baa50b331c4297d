/*
 * Lists services that match the search text, the starred filter, the optional activity category,
 * the current service category and the current location, sorted by name. The title is set again on
 * every appearance from the current service category. Tapping a service pushes ServicePage with
 * that service's id. A load with any status other than Completed marks the page as failed.
 */
using System.Threading.Tasks;
using App.Platform.Ioc;
using Member.Base.Commands;
using Member.Base.Services;
using Ioc = App.Platform.Ioc;

namespace Member.Base.Pages.Services
{

  [Ioc.Provides(typeof(ServicesPage))]
  public class ServicesPage : AsyncStarredListViewPage<Cells.ServiceCell>
  {
    public Api.Models.Serialize.ActivityCategory.Index ActivityCategory { get; set; }

    public override void UpdateView()
    {
      // Uses the current service category's member-app name and falls back to the localized
      // services title.
      Title = Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current?.NameInMemberApp ?? Localization.ServicesPage.Title;
      SearchBar.Placeholder = Localization.ServicesPage.SearchPlaceholder;
      base.UpdateView();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      // Calling UpdateView on each appearance keeps the title in line with the current category,
      // which may change while this page is hidden.
      UpdateView();
    }

    protected override Task OnItemTapped(object item)
    {
      new PushNavigationCommand<ServicePage>(Navigation, delegate(ServicePage page)
      {
        // Only the id is passed on, so ServicePage has to load the service's details itself.
        page.ModelId = (item as Api.Models.Serialize.Service.Index).Id;
      }).Execute(null);
      // Navigation is started without being awaited, and an already-completed task is returned.
      return Task.FromResult(false);
    }

    protected override void SetupListViewHeader()
    {
      ListView.Header = SearchBar;
    }

    protected override async Task LoadPageAsync()
    {
      Api.Models.Services.Index.Request request = PrepareRequest();
      Api.Models.Services.Index.Response response = await new Api.Controllers.Services.ServicesController().IndexAsync(request);
      // Any status other than Completed fails the whole page rather than showing an empty list.
      if (response.StatusCode != Brasalia.Core.Api.StatusCode.Completed)
      {
        OnPageFailed();
        return;
      }
      ItemsSource = response.Services;
    }

    protected virtual Api.Models.Services.Index.Request PrepareRequest()
    {
      return new Api.Models.Services.Index.Request
      {
        UnifiedFilters = new Api.Models.Services.Index.Request.UnifiedFiltersHash
        {
          Starred = ShowStarred,
          ActivityCategoryId = ActivityCategory?.Id,
          ServiceCategoryId = Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current?.Id,
          Fulltext = SearchBar.Text,
          LocationId = Resolver.Resolve<IRuntimeSettingsService>().Locations.Current?.RealId
        },
        UnifiedSorting = new Api.Models.Services.Index.Request.UnifiedSortingHash
        {
          Name = new bool?(true)
        }
      };
    }
  }
}
