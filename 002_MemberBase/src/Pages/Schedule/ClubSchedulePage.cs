/*
 * Club-wide schedule page built on BaseSchedulePage. On layout it picks the location to show, it
 * asks only for non-individual occurrences from the current time onward, and it always allows the
 * empty-results label.
 */
using Xamarin.Forms;
using Member.Base.Api.Models.Occurrences.Index;
using Member.Base.Services;
using System.Linq;
using Xamarin.Essentials;
using Member.Base.Api.Controllers.Services;
using App.Platform.Ioc;
using Ioc = App.Platform.Ioc;
using App.Platform.Utils;

namespace Member.Base.Pages.Schedule
{
	[Provides(typeof(ClubSchedulePage))]
	public class ClubSchedulePage : BaseSchedulePage
	{
		/// <summary>
		/// One-shot flag: when set before layout, the current location is kept. SetupLayout resets
		/// it afterwards.
		/// </summary>
		public static bool PreserveLocation { get; set; }

		public ClubSchedulePage(IRuntimeSettingsService runtimeSettings) : base(runtimeSettings)
		{
		}
		public override void UpdateView()
		{
			// The current service category's member-app name is used, falling back to the generic
			// club schedule title.
			this.Title = Ioc.Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current?.NameInMemberApp ?? this.Localization.SchedulePage.ClubScheduleTitle;
			base.UpdateView();
		}

		protected override void SetupLayout()
		{
			base.SetupLayout();
			var locations = Ioc.Resolver.Resolve<IRuntimeSettingsService>().Locations;
			if (!PreserveLocation)
			{
                long? defaultId = Ioc.Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentUserProfile?.DefaultLocationId;
                long? homeId = Ioc.Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentUser?.HomeLocationId;
                // The profile's default location is preferred, then the user's home location, then
                // NullLocation. NullLocation is also used when All is null.
                locations.Current = locations.All?.FirstOrDefault(x => x.Id == defaultId) ?? locations.All?.FirstOrDefault(x => x.Id == homeId) ?? locations.NullLocation;
			}
			PreserveLocation = false;
			TryApplyProgressiveBottomFilters();
		}

		protected override Request PrepareRequestMessageAsync()
		{
			var requestMessage = base.PrepareRequestMessageAsync();
			requestMessage.UnifiedFilters.Individual = false;
			// Moves a start earlier than now up to now, so past occurrences are not requested.
			if (requestMessage.UnifiedFilters.Since < Ioc.Resolver.Resolve<Clock>().Now)
			{
				requestMessage.UnifiedFilters.Since = Ioc.Resolver.Resolve<Clock>().Now;
			}
			return requestMessage;
		}

		protected override bool ShouldShowNoOccurrencesLabel()
		{
			return true;
		}
	}
}
