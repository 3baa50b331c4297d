/*
 * Lists the trainers who have a time slot for a chosen service, location and time window, and
 * opens the booking page for the trainer tapped. LoadPageAsync queries slots with TimeSlot's
 * service, location and range. It keeps the result in TimeSlots and shows one entry per trainer
 * id. On a tap, TimeSlot is given the matching trainer's activity and passed on to
 * BookingTrainerPage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using Xamarin.Forms;

using App.Platform.Ioc;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Controls;

using Member.Base.Cells;
using Member.Base.Services;
using Member.Base.Commands;
using Member.Base.Views;
using Member.Base.Api.Models.Appointments;
using Member.Base.Api.Controllers.Schedule;

namespace Member.Base.Pages.Trainers
{
	[Provides(typeof(BookingTrainersPage))]
	public class BookingTrainersPage : AsyncBaseListViewPage<TrainerCell>
	{
		public Member.Base.Api.Models.Serialize.TimeSlot.Index TimeSlot { get; set; }

		public List<Member.Base.Api.Models.Serialize.TimeSlot.Index> TimeSlots { get; set; }

		public override void UpdateView()
		{
			SearchBar.Placeholder = Localization.TrainersPage.SearchPlaceholder;

			base.UpdateView();
		}

		protected override void SetupControls()
		{
			base.SetupControls();

			BottomToolbar = new LinkedClientsBottomToolbar();

			ToolbarLocationsButton = GetToolbarLocationsButton(true);
		}

		protected override void SetupLayout()
		{
			// This runs before base.SetupLayout so the base layout sees the replaced toolbar and
			// no locations button.
			if (UIConfig.IsProgressiveBottomBar)
			{
				ToolbarLocationsButton = null;

				BottomToolbar = new Member.Base.Views.BottomToolbars.RollersBottomToolbar()
					.WithLocations()
					.WithLinkedClients()
					.Build();
			}

			base.SetupLayout();
		}

		protected override Task OnItemTapped(object item)
		{
			if (item is Member.Base.Api.Models.Serialize.Trainer.Index model)
			{
				new PushNavigationCommand<BookingTrainerPage>(Navigation, page => 
				{
					page.ModelId = model.Id; 
					page.TimeSlot = TimeSlot; 
					// page.TimeSlot is the same object as TimeSlot, so this also changes this
					// page's TimeSlot. First throws if no slot matches the trainer and service.
					page.TimeSlot.TrainerActivity = TimeSlots.First(x => x.TrainerActivity.Trainer.Id == model.Id && x.TrainerActivity.Service.Id == TimeSlot.TrainerActivity.Service.Id).TrainerActivity;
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
			// load data

			var request = new Api.Models.Appointments.TimeSlots.Request()
			{
				ServiceId = TimeSlot.TrainerActivity.Service.Id,
				LocationId = TimeSlot.TrainerActivity.Location.RealId,
				Since = TimeSlot.Since,
				Till = TimeSlot.Till,
				ClientId = Resolver.Resolve<IRuntimeSettingsService>().LinkedClients.Current?.Id,
			};

			var resp = await new AppointmentsController().TimeSlotsAsync(request);

			if (resp.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
			{
				TimeSlots = resp.TimeSlots;
				// Keeps the first trainer of each id group. Slots for trainers 7, 7 and 9 give two
				// entries, 7 then 9. A null TimeSlots gives a null ItemsSource.
				ItemsSource = TimeSlots?.Select(x => x.TrainerActivity.Trainer).GroupBy(trainer => trainer.Id).Select(group => group.FirstOrDefault());
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Refreshes the view on every appearance, which resets the search placeholder.
			UpdateView();
		}
	}
}
