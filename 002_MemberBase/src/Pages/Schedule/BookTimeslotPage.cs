/*
 * Lets a member choose a start time inside an open time slot and book one appointment for the
 * current linked client. SetupControls creates the labels, the time picker and the buttons,
 * SetupLayout arranges them, and UpdateView fills them from TimeSlot. TimeSlot must therefore be
 * set before the view is updated or Time is assigned. The picker is bound to this page's Time
 * property, whose setter refreshes the end-time label from the service duration. Booking goes
 * straight to the appointments API when the slot has a trainer; otherwise a slot narrowed to the
 * chosen time is handed to a trainer-selection page.
 */
using Xamarin.Forms;
using Member.Base.Api.Models.Appointments.Create;
using System;
using System.Linq;
using Member.Base.Commands;
using Member.Base.Services;
using Member.Base.Api.Controllers.Schedule;
using System.Threading.Tasks;
using App.Platform.Utils;
using App.Platform.Forms.Controls;
using Member.Base.Api.Models.Serialize.TimeSlot;
using System.Collections.Generic;
using Member.Base.Pages.ServicePackage;
using Xamarin.Essentials;
using Member.Base.Api.Controllers.Users;
using Brasalia.Core.Api;
using Ioc = App.Platform.Ioc;

namespace Member.Base.Pages.Schedule
{
	[App.Platform.Ioc.Provides(typeof(BookTimeslotPage))]
	public class BookTimeslotPage : AsyncContentPage
	{
		public Member.Base.Api.Models.Serialize.TimeSlot.Index TimeSlot { get; set; }
		public Label DayLabel { get; set; }
		public Label FromTillLabel { get; set; }
		public Label StartLabel { get; set; }
		public Label EndLabel { get; set; }
		public Label EndTimeLabel { get; set; }
		public EmbeddedTimePicker EmbeddedFrom { get; set; }
		public LoadingStackLayout ButtonsLayout { get; set; }
		public Button BookButton { get; set; }
		public Button CancelButton { get; set; }
		protected override void SetupControls(){
			base.SetupControls();
			this.DayLabel = new Label
			{
				StyleClass = new[] { "StackLayoutStackLayoutDayHeaderLabel" },
				ClassId = "Day"
			};
			this.FromTillLabel = new Label
			{
				StyleClass = new[] { "StackLayoutStackLayoutLabelFromTill" },
				ClassId = "FromTill"
			};
			this.StartLabel = new Label
			{
				StyleClass = new[] { "StackLayoutStackLayoutStackLayoutStartLabelStart" },
				ClassId = "Start"
			};
			this.EndLabel = new Label
			{
				StyleClass = new[] { "StackLayoutStackLayoutStackLayoutEndLabelEnd" },
				ClassId = "End"
			};
			this.EndTimeLabel = new Label
			{
				StyleClass = new[] { "StackLayoutStackLayoutStackLayoutEndLabelEndTime" },
				ClassId = "EndTime"
			};
			// MinuteInterval keeps its default of 5 when the session has no club settings. It is
			// read here, before the picker is built, so the picker gets the club's interval.
			if (Ioc.Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings != null)
				this.MinuteInterval = (int)Ioc.Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings.BookingMinutesInterval;
			this.EmbeddedFrom = new EmbeddedTimePicker { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, MinuteInterval = this.MinuteInterval };
			// The binding source is the page itself, so the picker's time is tied to Time and its
			// setter updates EndTimeLabel.
			this.EmbeddedFrom.SetBinding(EmbeddedTimePicker.TimeProperty, new Binding("Time"));
			this.EmbeddedFrom.BindingContext = this;
			this.BookButton = new Button
            {
				StyleClass = new[] { "ProgressiveBottomLayoutButton" },
				ClassId = "Book",
				Command = new Command(BookButtonCommand)
			};
            this.CancelButton = new Button
            {
				StyleClass = new[] { "ProgressiveBottomLayoutButton" },
				Text = this.Localization.BookTimeslotPage.CancelButton,
				ClassId = "Cancel",
				Command = new Command(this.CancelCommand)
			};
		}

		protected int MinuteInterval { get; set; } = 5;

		/// <summary>
		/// Backs Time. It starts at midnight until the picker or UpdateView sets it.
		/// </summary>
		protected TimeSpan time = new TimeSpan(0,0,0);
        public TimeSpan Time
		{
			get => time;
            set
			{
				time = value;
                // The int casts drop any fraction of the duration values. For example, a start of
                // 9:30 with a 1 hour 15 minute service shows "10:45". Hours have no leading zero
                // and minutes are padded, so 9:05 shows "9:05". TimeSpan.Hours drops whole days,
                // so an end past midnight shows only the hour within the next day.
                var endTime = value.Add(new TimeSpan((int)this.TimeSlot.TrainerActivity.Service.DurationInHours, (int)this.TimeSlot.TrainerActivity.Service.DurationInMinutes, 0));
				this.EndTimeLabel.Text = endTime.Hours + ":" + endTime.Minutes.ToString("00");
            }
		}

		protected override void SetupLayout(){
			base.SetupLayout();
			this.ButtonsLayout = new LoadingStackLayout {
					ClassId = "Buttons",
					Children = {
						this.CancelButton,
						this.BookButton
					}
			};
			if (UIConfig.IsProgressiveBottomBar) {
				this.ButtonsLayout.StyleClass = new[] { "ProgressiveBottomLayoutHorizontal" };
				this.ButtonsLayout.ClassId = "ProgressiveBottomLayout Horizontal";
				// Each button gets half the screen width in device-independent units, which is the
				// pixel width divided by the display density.
				this.BookButton.WidthRequest = this.CancelButton.WidthRequest = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density / 2;
				// Puts a 2-unit spacer between Cancel and Book.
				this.ButtonsLayout.Children.Insert(1, new ContentView { WidthRequest = 2});
			}
			this.Content = new StackLayout {
					Children = {
						new StackLayout {
							StyleClass = new[] { "StackLayoutStackLayoutDayHeader" },
							ClassId = "DayHeader",
							Children = {
								this.DayLabel
							}
						},
						new StackLayout {
							StyleClass = new[] { "StackLayoutStackLayout" },
							Children = {
								this.FromTillLabel,
								new StackLayout {
									ClassId = "Start",
									Children = {
										this.StartLabel
									}
								},
								this.EmbeddedFrom,
								new StackLayout {
									StyleClass = new[] { "StackLayoutStackLayoutStackLayoutEnd" },
									ClassId = "End",
									Children = {
										this.EndLabel,
										this.EndTimeLabel
									}
								},
								this.ButtonsLayout
							}
						}

					}
				};
		}

		/// <summary>
		/// Fills every label from TimeSlot in club time and limits the picker to the slot's range
		/// from Since to Till.
		/// </summary>
		public override void UpdateView(){
			base.UpdateView();
			var trainer = this.TimeSlot.TrainerActivity.Trainer;
			// With a trainer, the button text is formatted with the trainer's initials; without
			// one, it asks the member to find trainers.
			this.BookButton.Text = trainer != null ? string.Format(this.Localization.BookTimeslotPage.BookButton, trainer.Initials) : this.Localization.BookTimeslotPage.BookButtonFindTrainers;
			this.EmbeddedFrom.Time = this.TimeSlot.Since.ToClubTime().TimeOfDay;
			this.EmbeddedFrom.MinimumTime = this.TimeSlot.Since.ToClubTime().TimeOfDay;
			this.EmbeddedFrom.MaximumTime = this.TimeSlot.Till.ToClubTime().TimeOfDay;

			this.DayLabel.Text = TimeSlot.Since.ToClubTime().Date.ToString(this.Localization.SchedulePage.HeaderFormat, this.Localization.Culture);
			this.FromTillLabel.Text = TimeSlot.Since.ToClubTime().ToString("HH:mm", this.Localization.Culture);

			// A slot whose start equals its end shows only the start time.
			if (TimeSlot.Since != TimeSlot.Till) {
				this.FromTillLabel.Text += " - " + TimeSlot.Till.ToClubTime().ToString("HH:mm", this.Localization.Culture);
			}
			this.StartLabel.Text = this.Localization.BookTimeslotPage.Starts;
			this.EndLabel.Text = this.Localization.BookTimeslotPage.Ends;
			// On Android the from–till text is appended to the day header, and its own label is
			// hidden.
			if (Device.RuntimePlatform == Device.Android) {
				this.FromTillLabel.IsVisible = false;
				this.DayLabel.Text += "   " + this.FromTillLabel.Text;
			}
			this.Title = TimeSlot.TrainerActivity.Service.ServiceTitle;
		}

		/// <summary>
		/// Resets the picker to the slot start every time the page appears. A time chosen before
		/// leaving the page is discarded on return.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			this.EmbeddedFrom.Time = this.TimeSlot.Since.ToClubTime().TimeOfDay;
		}

		/// <summary>
		/// Combines the slot's club-time date with the picker's time of day and converts the result
		/// to UTC. For example, a slot on a given day with the picker at 10:15 gives that day at
		/// 10:15 club time, expressed in UTC. The request is for a single, non-recurring
		/// appointment.
		/// </summary>
		protected Request PrepareRequest()
		{
			DateTime startsAtNT = this.TimeSlot.Since.ToClubTime().Date.Add(this.EmbeddedFrom.Time).ToUtc();
			return new Request()
			{
				Appointment = new Request.AppointmentHash()
				{
					ClientIds = new List<long>() { Ioc.Resolver.Resolve<IRuntimeSettingsService>().LinkedClients.Current.Id },
					TrainerActivityId = this.TimeSlot.TrainerActivity.Id,
					ReccurrenceAttributes = new Request.AppointmentHash.ReccurrenceAttributesHash()
					{
						Template = Api.Models.Appointments.Create.Request.AppointmentHash.ReccurrenceAttributesHash.TemplateEnum.Single,
						StartsAt = startsAtNT
					}
				}
			};
		}

		/// <summary>
		/// async void because it runs as a button Command, so exceptions are not returned to a
		/// caller.
		/// </summary>
		protected async void BookButtonCommand()
		{
			// Rejects times off the interval grid. With an interval of 15 and a time of 10:20, 20
			// % 15 = 5, so an alert shows and nothing is booked.
			if (this.EmbeddedFrom.Time.Minutes % this.MinuteInterval != 0) {
				await this.DisplayAlert(this.Localization.BookTimeslotPage.Error, string.Format(this.Localization.BookTimeslotPage.ErrorMessagePattern, this.MinuteInterval), this.Localization.BookTimeslotPage.Ok);
				return;
			}

			if (this.TimeSlot.TrainerActivity.Trainer != null)
			{
                // The booking task is awaited through the buttons' LoadingStackLayout.
                await this.ButtonsLayout.WaitFor(this.BookTimeslot());
			}
			else
			{
				// With no trainer, a new slot is built that starts at the chosen time and lasts
				// exactly the service duration, in UTC. It keeps the same activity and is handed
				// to BookingTrainersPage so a trainer can be picked there.
				var taService = this.TimeSlot.TrainerActivity.Service;
				DateTime startsAtNT = this.TimeSlot.Since.ToClubTime().Date.Add(this.EmbeddedFrom.Time).ToUtc();
				DateTime endTimeNT = startsAtNT.Add(new TimeSpan((int) taService.DurationInHours, (int) taService.DurationInMinutes, 0));
				var navigationCommand = new PushNavigationCommand<Trainers.BookingTrainersPage>(this.Navigation, page =>
				{
					page.TimeSlot = new Api.Models.Serialize.TimeSlot.Index()
					{
						Since = startsAtNT,
						Till = endTimeNT,
						TrainerActivity = this.TimeSlot.TrainerActivity,
					};
				});
				navigationCommand.Execute(null);
			}
		}
		/// <summary>
		/// Virtual so subclasses can change how the booking is sent and how its outcome is handled.
		/// BookButtonCommand calls it only when the slot has a trainer.
		/// </summary>
		protected virtual async Task BookTimeslot()
        {
			var request = PrepareRequest();
			var response = await new AppointmentsController().CreateAsync(request);
			if (response.StatusCode != StatusCode.Completed)
			{
				// Only the first error on the appointment is used. If there is none, a generic
				// failure alert is shown.
				var error =  response?.Appointment?.Errors?.FirstOrDefault();
				if(error == null)
					await this.DisplayAlert(this.Localization.BookTimeslotPage.FailedBookingAlert.Title
						, this.Localization.BookTimeslotPage.FailedBookingAlert.Text
						, this.Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton);
				else
				{
					var errorMessage = this.Localization.BookTimeslotPage.FailedBookingAlert.Text;
					try
					{
						// The localized message is looked up by the error's On and Type. Any
						// failed lookup keeps the generic failure text.
						errorMessage = this.Localization.BookTimeslotPage.Errors[error.On][error.Type];
					} catch { }
					// A subscription-limit error shows a Buy button. Accepting it loads the
					// trainer and opens their service packages, filtered by this service's title.
					// Declining it switches the detail page to the trainers list.
					if(error.Type == Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum.SubscriptionLimit)
					{
						if (await this.DisplayAlert(this.Localization.BookTimeslotPage.FailedBookingAlert.Title
							, errorMessage
							, this.Localization.BookTimeslotPage.BuyButton
							, this.Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton
						))
						{
							var trainerResp = await new TrainersController().ShowAsync(this.TimeSlot.TrainerActivity.Trainer.Id, null);
							// If the trainer request does not complete, nothing further happens.
							if (trainerResp.StatusCode == StatusCode.Completed)
							{
								var navigationCommand = new PushNavigationCommand<TrainerServicePackagesPage>(this.Navigation, page =>
								{
									page.Trainer = trainerResp.Trainer;
									page.SearchBar.Text = TimeSlot.TrainerActivity.Service.ServiceTitle;
								});
								navigationCommand.Execute(null);
							}
						}
						else if(error.Type == Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum.SubscriptionLimit)
						{
							new DetailNavigationCommand<Trainers.TrainersPage>().Execute(null);
						}
					}
					else
					{
						await this.DisplayAlert(this.Localization.BookTimeslotPage.FailedBookingAlert.Title
							, errorMessage
							, this.Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton );

						if (error.Type == Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum.SubscriptionLimit)
						{
							new DetailNavigationCommand<Trainers.TrainersPage>().Execute(null);
						}
					}
				}
			}
			else
			{
				// On success the page shows an alert, records the booking for RateMe, then
				// switches the detail page to MySchedulePage.
				await this.DisplayAlert(this.Localization.BookTimeslotPage.SuccessfullBookingAlert);
				await Ioc.Resolver.Resolve<RateMe>().EventSuccessfullBooking();
				new DetailNavigationCommand<MySchedulePage>().Execute(null);
			}
		}
		protected void CancelCommand()
		{
			// The pop is not awaited.
			this.Navigation.PopAsync();
		}
	}
}
