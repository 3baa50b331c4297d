/*
 * Shows the schedule narrowed to the current linked client rather than to the club-wide filters.
 * The request built by the base page is stripped down to the client id, and switching to a service
 * category opens the club schedule page instead.
 */
using Member.Base.Api.Models.Serialize.Client;
using Member.Base.Commands;
using Xamarin.Forms;

namespace Member.Base.Pages.Schedule
{
    [App.Platform.Ioc.Provides(typeof(MySchedulePage))]
    public class MySchedulePage : Member.Base.Pages.Schedule.BaseSchedulePage
    {
        public MySchedulePage(Member.Base.Services.IRuntimeSettingsService runtimeSettings) : base(runtimeSettings)
        {
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();
            Member.Base.Api.Locations locations = App.Platform.Ioc.Resolver.Resolve<Member.Base.Services.IRuntimeSettingsService>().Locations;
            // A null All makes the lifted comparison false, so a single location or no list at all
            // keeps the current location.
            if (locations.All?.Count > 1 && this.BottomToolbar is Member.Base.Views.BottomToolbars.RollersBottomToolbar)
            {
                // With several locations and the rollers toolbar, the location is reset to
                // NullLocation before the progressive bottom filters are applied.
                locations.Current = locations.NullLocation;
            }
            
            this.TryApplyProgressiveBottomFilters();
        }

        protected override void SwitchScheduleToServiceCategory()
        {
            Member.Base.Commands.DetailNavigationCommand<Member.Base.Pages.Schedule.ClubSchedulePage> command = new Member.Base.Commands.DetailNavigationCommand<Member.Base.Pages.Schedule.ClubSchedulePage>();
            command.Execute(null);
        }

        public override void UpdateView()
        {
            this.Title = this.Localization.SchedulePage.MyScheduleTitle;
            base.UpdateView();
        }

        protected override Member.Base.Api.Models.Occurrences.Index.Request PrepareRequestMessageAsync()
        {
            // Every club-level filter the base request may carry is cleared, so the only filter
            // left is the client id.
            Member.Base.Api.Models.Occurrences.Index.Request request = base.PrepareRequestMessageAsync();
            request.UnifiedFilters.ServiceCategoryId = null;
            // This is null when no linked client is selected.
            request.UnifiedFilters.ClientId = RuntimeSettings.LinkedClients.Current?.Id;
            request.UnifiedFilters.Individual = null;
            request.UnifiedFilters.ActivityCategoryId = null;
            request.UnifiedFilters.TrainerId = null;
            request.UnifiedFilters.ServiceId = null;
            request.UnifiedFilters.LocationId = null;
            return request;
        }
    }
}
