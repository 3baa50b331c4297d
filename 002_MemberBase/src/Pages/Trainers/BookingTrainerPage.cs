/*
 * Shows one trainer's profile for a chosen time slot and lets the current linked client book that
 * slot. LoadPageAsync fetches the trainer by ModelId, and OnPageLoaded fills the labels and sets
 * the image binding contexts from the result. UpdateView builds the book button text from
 * TimeSlot, so callers must set ModelId and TimeSlot, with its TrainerActivity, before the page
 * shows. Tapping Book posts a single appointment built from TimeSlot. Success opens the schedule,
 * a not-enough-credits error can lead to the trainer's service packages, and other errors show an
 * alert.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Xamarin.Forms;

using App.Platform;
using App.Platform.Ioc;
using App.Platform.Forms.Pages;
using App.Platform.Forms.Controls;

using Member.Base.Api.Controllers.Users;
using Member.Base.Services;
using Member.Base.Api.Models.Appointments;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api.Models.Appointments.Create;
using Member.Base.Views;
using Member.Base.Commands;
using Member.Base.Pages.Schedule;
using Member.Base.Pages.ServicePackage;

namespace Member.Base.Pages.Trainers
{
	[Provides(typeof(BookingTrainerPage))]
	public class BookingTrainerPage : AsyncContentPage
	{
		public PickImageControl CoverImage { get; set; }
		public PickImageControl ProfileImage { get; set; }

		public LoadingStackLayout ButtonsLayout { get; set; }
		public Button BookButton { get; set; }
		public Button CancelButton { get; set; }

		public StackLayout ProfileImageBorder { get; set; }
		public Label NameLabel { get; set; }
		public Label BiographyTitleLabel { get; set; }
		public Label BiographyLabel { get; set; }

		public Label QualificationsTitleLabel { get; set; }
		public Label QualificationsLabel { get; set; }

		public Button ServicePackagesButton { get; set; }

		public long ModelId { get; set; }

		public Member.Base.Api.Models.Serialize.Trainer.Show Model { get; set; }

		public Member.Base.Api.Models.Serialize.TimeSlot.Index TimeSlot { get; set; }

		/// <summary>
		/// Subclasses return false to skip the buy prompt; a not-enough-credits error then gets the
		/// plain failure alert and the jump to the trainers page.
		/// </summary>
		protected virtual bool ShouldShowBuyAlertIfNotEnoughCredits => true;

		protected override void SetupControls()
		{
			base.SetupControls();

			CoverImage = new PickImageControl(this, false, x => Constraint.RelativeToParent(parent => parent.Width - x - 5), x => Constraint.RelativeToParent(parent => parent.Height - x - 5))
			{
				Placeholder = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings.TrainerDefaultCoverWallUrl,
				Enabled = false,
			};

			// The binding resolves against BindingContext, which is set to Model only in
			// OnPageLoaded, so the placeholder shows until the trainer has loaded.
			CoverImage.SetBinding(PickImageControl.AttachmentProperty, path: "CoverPhoto");

			ProfileImage = new PickImageControl(this, true, x => Constraint.RelativeToParent(parent => 0.5 * (parent.Width - x)), x => Constraint.RelativeToParent(parent => parent.Height - x))
			{
				Placeholder = "trainer_profile_image_placeholder",
				Enabled = false,
			};

			ProfileImage.SetBinding(PickImageControl.AttachmentProperty, path: "Image");

			//
			// Info section
			//

			ProfileImageBorder = new StackLayout { ClassId = "ProfileImageBorder" };

			NameLabel = new Label { StyleClass = new[] { "RelativeLayoutLabelName" }, ClassId = "Name" };

			BiographyTitleLabel = new Label { ClassId = "Title", Text = Localization.TrainerPage.BiographyTitle };
			BiographyLabel = new Label { ClassId = "Section" };

			QualificationsTitleLabel = new Label { ClassId = "Title", Text = Localization.TrainerPage.QualificationsTitle };
			QualificationsLabel = new Label { ClassId = "Section" };

			ServicePackagesButton = new Button { Text = "Service Packages", ClassId = "ServicePackages" };
			// The lambda reads Model when the command runs, so it passes whatever trainer has
			// loaded by then, or null if loading failed.
			ServicePackagesButton.Command = new PushNavigationCommand<TrainerServicePackagesPage>(Navigation, page => { page.Trainer = Model; });

			//
			// Layout
			//

			BookButton = new Button { StyleClass = new[] { "ProgressiveBottomLayoutButton" }, ClassId = "Book" };
			// BookTimeslot starts as soon as the command runs, and its task is handed to
			// ButtonsLayout.WaitFor.
			BookButton.Command = new Command(() => { ButtonsLayout.WaitFor(BookTimeslot()); });

			CancelButton = new Button { Text = Localization.TrainerPage.BookingFlowCancelButton, ClassId = "Cancel" };
			CancelButton.Command = new Command(CancelCommand);
		}

		protected override void SetupLayout()
		{
			base.SetupLayout();

			ButtonsLayout = new LoadingStackLayout { ClassId = "Buttons" };
			ButtonsLayout.Children.Add(CancelButton);
			ButtonsLayout.Children.Add(BookButton);

			var contentLayout = new StackLayout
			{
				Children =
				{
					new ScrollView { Content = GetInfoSection() },
					ButtonsLayout,
				},
			};

			var relativeLayout = new RelativeLayout();

			// The cover is 16:9 and as wide as the page; at a width of 360 it is 202.5 high,
			// because Width is a double and the division is not integer division.
			relativeLayout.Children.Add(CoverImage,
				xConstraint: Constraint.RelativeToParent(parent => 0),
				yConstraint: Constraint.RelativeToParent(parent => 0),
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Width / 16 * 9));

			var borderWidth = 4;

			// The border is the profile square grown by borderWidth on every side. At width 360
			// the profile is 120 square at (120, 142.5), and the border is 128 square at (116,
			// 138.5), centred on the cover's bottom edge.
			relativeLayout.Children.Add(ProfileImageBorder,
				xConstraint: Constraint.RelativeToParent(parent => parent.Width / 3 - borderWidth),
				yConstraint: Constraint.RelativeToParent(parent => parent.Width / 16 * 9 - parent.Width / 6 - borderWidth),
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width / 3 + (2 * borderWidth)),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Width / 3 + (2 * borderWidth)));

			relativeLayout.Children.Add(ProfileImage,
				xConstraint: Constraint.RelativeToParent(parent => parent.Width / 3),
				yConstraint: Constraint.RelativeToParent(parent => parent.Width / 16 * 9 - parent.Width / 6),
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width / 3),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Width / 3));

			// Content starts at the profile's bottom edge (202.5 + 60 = 262.5 at width 360) and
			// fills the remaining height.
			relativeLayout.Children.Add(contentLayout,
				xConstraint: Constraint.RelativeToParent(parent => 0),
				yConstraint: Constraint.RelativeToParent(parent => parent.Width / 16 * 9 + parent.Width / 6),
				widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
				heightConstraint: Constraint.RelativeToParent(parent => parent.Height - parent.Width / 16 * 9 - parent.Width / 6));
			
			Content = relativeLayout;
		}

		protected StackLayout GetInfoSection()
		{
			var layout = new StackLayout { StyleClass = new[] { "RelativeLayoutScrollViewStackLayout" }, ClassId = "InfoSection" };

			layout.Children.Add(NameLabel);

			layout.Children.Add(BiographyTitleLabel);
			layout.Children.Add(BiographyLabel);

			layout.Children.Add(QualificationsTitleLabel);
			layout.Children.Add(QualificationsLabel);

			return layout;
		}

		public override void UpdateView()
		{
			base.UpdateView();

			// Dereferences TimeSlot.TrainerActivity.Trainer, so all three must be set before the
			// view updates.
			BookButton.Text = string.Format(Localization.BookTimeslotPage.BookButton, TimeSlot.TrainerActivity.Trainer.Initials);
		}

		protected override async System.Threading.Tasks.Task LoadPageAsync()
		{
			var trainerResp = await new TrainersController().ShowAsync(ModelId);

			// On any other status Model keeps its previous value, null on first load, and
			// OnPageLoaded then leaves the view untouched.
			if (trainerResp.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
				Model = trainerResp.Trainer;
		}

		protected override void OnPageLoaded()
		{
			if (Model == null)
				return;

			NameLabel.Text = Model.Name;

			// A null or empty Bio hides both the title and the body, so no empty section is shown.
			BiographyTitleLabel.IsVisible = !string.IsNullOrEmpty(Model.Bio);
			BiographyLabel.IsVisible = !string.IsNullOrEmpty(Model.Bio);
			BiographyLabel.Text = HtmlUtility.ExpandHtmlEntities(Model.Bio);

			QualificationsTitleLabel.IsVisible = !string.IsNullOrEmpty(Model.Qualifications);
			QualificationsLabel.IsVisible = !string.IsNullOrEmpty(Model.Qualifications);
			QualificationsLabel.Text = HtmlUtility.ExpandHtmlEntities(Model.Qualifications);

			// Assigning the contexts here is what makes the "Image" and "CoverPhoto" bindings take
			// effect.
			ProfileImage.BindingContext = Model;
			CoverImage.BindingContext = Model;
		}

		protected Request PrepareRequest()
		{
			// Books one non-recurring appointment for the current linked client, starting at
			// TimeSlot.Since. Unlike the list page, Current is not null-checked here.
			var request = new Request()
			{
				Appointment = new Request.AppointmentHash()
				{
					ClientIds = new List<long>() 
					{  
						Resolver.Resolve<IRuntimeSettingsService>().LinkedClients.Current.Id 
					},

					TrainerActivityId = TimeSlot.TrainerActivity.Id,

					ReccurrenceAttributes = new Request.AppointmentHash.ReccurrenceAttributesHash
					{
						Template = Request.AppointmentHash.ReccurrenceAttributesHash.TemplateEnum.Single,
						StartsAt = TimeSlot.Since,
					}
				}
			};

			return request;
		}

		protected async System.Threading.Tasks.Task BookTimeslot()
		{
			// Post request
			var request = PrepareRequest();
			var resp = await new AppointmentsController().CreateAsync(request);

			if (resp.StatusCode != Brasalia.Core.Api.StatusCode.Completed)
			{
				// Only the first error drives the message and the follow-up; resp.Appointment must
				// be present on failure.
				var firstError = resp.Appointment.Errors.FirstOrDefault();

				if (firstError == null)
				{
					await DisplayAlert(Localization.BookTimeslotPage.FailedBookingAlert.Title, Localization.BookTimeslotPage.FailedBookingAlert.Text, Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton);
					return;
				}

				// error message
				var message = Localization.BookTimeslotPage.FailedBookingAlert.Text;

				try
				{
					// Looks up a localized message by the error's On key, then its Type. Any
					// failure, such as a missing key, is swallowed and the generic text is kept.
					message = Localization.BookTimeslotPage.Errors[firstError.On][firstError.Type];
				}
				catch { }

				// Show "Not enough credits alert" (available except packages)
				if (ShouldShowBuyAlertIfNotEnoughCredits && firstError.Type == Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum.NotEnoughCredits)
				{
					// With both an accept and a cancel button, the alert returns true only when
					// the buy button is tapped.
					var shouldBuy = await DisplayAlert(Localization.BookTimeslotPage.FailedBookingAlert.Title, message, Localization.BookTimeslotPage.BuyButton, Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton);
					
					// user did not accept to buy
					if (!shouldBuy)
					{
						if (firstError.Type == Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum.NotEnoughCredits)
							new DetailNavigationCommand<TrainersPage>().Execute(null);

						return;
					}

					// initialize trainer
					var trainerResp = await new TrainersController().ShowAsync(TimeSlot.TrainerActivity.Trainer.Id);

					if (trainerResp.StatusCode != Brasalia.Core.Api.StatusCode.Completed)
						return;

					new PushNavigationCommand<TrainerServicePackagesPage>(Navigation, page => 
					{ 
						page.Trainer = trainerResp.Trainer;

						// Prefills the packages page search with the booked service's title, then
						// refreshes that page's view.
						page.SearchBar.Text = TimeSlot.TrainerActivity.Service.ServiceTitle;

						page.UpdateView();
					})
					.Execute(null);

					return;
				}

				// Show "Failed booking alert"
				await DisplayAlert(Localization.BookTimeslotPage.FailedBookingAlert.Title, message, Localization.BookTimeslotPage.FailedBookingAlert.ConfirmButton);

				// go to trainers page
				if (firstError.Type == Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum.NotEnoughCredits)
					new DetailNavigationCommand<TrainersPage>().Execute(null);
			}
			else
			{
				// Show "Booking was successfull" alert
				await DisplayAlert(Localization.BookTimeslotPage.SuccessfullBookingAlert);

				// Runs after the success alert is dismissed and is awaited before navigating to
				// the schedule.
				await Resolver.Resolve<RateMe>().EventSuccessfullBooking();

				// Go to "Trainings" tab

				new DetailNavigationCommand<MySchedulePage>().Execute(null);
			}
		}

		protected void CancelCommand()
		{
			// PopAsync is not awaited, so the command returns before the pop finishes.
			Navigation.PopAsync();
		}
	}
}
