/*
 * Lists trainer activities for the current location and service category, narrowed to one trainer
 * when Trainer is set and to starred items when ShowStarred is set. The list is sorted by service
 * title. A tapped activity for a one-person service opens its timeslots. Any other activity opens
 * the club schedule for that service and trainer. SetupLayout picks the bottom toolbar, and a
 * progressive bottom bar takes over the locations button.
 */
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc;
using Member.Base.Commands;
using Member.Base.Services;
using Ioc = App.Platform.Ioc;

namespace Member.Base.Pages.Services
{

  [Ioc.Provides(typeof(TrainerActivitiesPage))]
  public class TrainerActivitiesPage : AsyncStarredListViewPage<Cells.TrainerActivityCell>
  {
    /// <summary>
    /// Null lists activities of all trainers and keeps the generic title.
    /// </summary>
    public Api.Models.Serialize.Trainer.Show Trainer { get; set; }

    protected override void SetupUI()
    {
      base.SetupUI();
      Title = Localization.TrainerActivitiesPage.Title;
      SearchBar.Placeholder = Localization.TrainerActivitiesPage.SearchPlaceholder;
    }

    protected override void SetupControls()
    {
      base.SetupControls();
      // Creates the toolbar locations button. SetupLayout may clear it again.
      ToolbarLocationsButton = GetToolbarLocationsButton(true);
    }

    protected override void SetupLayout()
    {
      BottomToolbar = new Views.LinkedClientsBottomToolbar(null, null)
      {
        OnBookingClientChanged = SwitchScheduleToLinkedClient
      };
      // With the progressive bar, the toolbar locations button is dropped and the bottom bar
      // carries locations and linked clients, using Reload as its callback. This replaces the
      // linked-clients toolbar created above.
      if (UIConfig.IsProgressiveBottomBar)
      {
        ToolbarLocationsButton = null;
        BottomToolbar = new Views.BottomToolbars.RollersBottomToolbar().WithLocations().WithLinkedClients(Reload).Build();
      }
      // Runs after the toolbar is chosen, so the base layout uses the final BottomToolbar and
      // locations button.
      base.SetupLayout();
    }

    protected void SwitchScheduleToLinkedClient(Api.Models.Serialize.Client.Index client)
    {
    }

    protected override Task OnItemTapped(object item)
    {
      Api.Models.Serialize.TrainerActivity.Index trainerActivity = item as Api.Models.Serialize.TrainerActivity.Index;
      // A group size of exactly 1 goes to timeslots. Every other size goes to the club schedule.
      if (trainerActivity.Service.GroupSize == 1)
      {
        new PushNavigationCommand<Schedule.TimeslotsPage>(Navigation, delegate (Schedule.TimeslotsPage page) 
        {
          page.TrainerActivity = trainerActivity;
        }).Execute(null);
      }
      else
      {
        new PushNavigationCommand<Schedule.ClubSchedulePage>(Navigation, delegate (Schedule.ClubSchedulePage page)
        {
          page.Service = trainerActivity.Service;
          page.Trainer = trainerActivity.Trainer;
        }).Execute(null);
      }
      return Task.FromResult(false);
    }

    protected override void SetupListViewHeader()
    {
      ListView.Header = SearchBar;
    }

    protected override async Task LoadPageAsync()
    {
      Api.Models.TrainerActivities.Index.Request request = new Api.Models.TrainerActivities.Index.Request
      {
        UnifiedFilters = new Api.Models.TrainerActivities.Index.Request.UnifiedFiltersHash
        {
          TrainerId = Trainer?.Id,
          LocationId = Resolver.Resolve<IRuntimeSettingsService>().Locations.Current?.RealId,
          ServiceCategoryId = Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current?.Id,
          Starred = ShowStarred
        }
      };
      Api.Models.TrainerActivities.Index.Response response = await new Api.Controllers.Services.TrainerActivitiesController().IndexAsyncMobile(request);
      // On a status other than Completed the previous items stay; the page is not marked failed here.
      if (response.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
        ItemsSource = response.TrainerActivities.OrderBy(x => x.Service.ServiceTitle).ToList();
    }

    public override void UpdateView()
    {
      base.UpdateView();
      // Runs after base.UpdateView, so the personal title formatted with the trainer's first name
      // replaces the generic one.
      if (Trainer != null)
        Title = string.Format(Localization.TrainerActivitiesPage.PersonalTitle, Trainer.FirstName);
    }
  }
}
