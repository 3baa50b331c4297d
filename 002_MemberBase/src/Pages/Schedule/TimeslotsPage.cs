/*
 * Lists bookable time slots for a seven-day window, grouped under day headers, for either a
 * trainer activity or a service, and opens the booking page when a slot is tapped. LoadPageAsync
 * picks the request by which of TrainerActivity or Service is set, and TrainerActivity wins if
 * both are. Service slots from the server are sorted and merged into continuous availability
 * blocks before grouping. The period view's week and today events, and a linked-client switch, all
 * go through UpdateView, which also sets the title with the same precedence.
 */
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Services.ResourceService;
using App.Platform.Utils;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api.Models.Appointments.TimeSlots;
using Member.Base.Cells;
using Member.Base.Commands;
using Member.Base.Headers;
using Member.Base.Services;
using Member.Base.Views;
using Member.Base.Views.Schedule;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using TimeSlot = Member.Base.Api.Models.Serialize.TimeSlot;

namespace Member.Base.Pages.Schedule
{
    [Provides(typeof(TimeslotsPage))]
    public class TimeslotsPage : AsyncBaseListViewPage<TimeslotCell>
    {
        public PeriodView PeriodView { get; set; }

        public Api.Models.Serialize.TrainerActivity.Index TrainerActivity { get; set; }
        public Api.Models.Serialize.Service.Show Service { get; set; }

        public long? AppointmentId { get; set; }

        protected override Task OnItemTapped(object item)
        {
            var command = new PushNavigationCommand<Member.Base.Pages.Schedule.BookTimeslotPage>(this.Navigation, page =>
            {
                // An item that is not a TimeSlot.Index yields a null TimeSlot on the booking page.
                page.TimeSlot = item as Api.Models.Serialize.TimeSlot.Index;
            });

            command.Execute(null);

            // The result is a completed task; the navigation command has already been executed
            // synchronously.
            return Task.FromResult(false);
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            // The slots come grouped by day, each day under its header.
            ListView.IsGroupingEnabled = true;
            ListView.GroupHeaderTemplate = new DataTemplate(() => new TextHeader { Height = 25 });

            PeriodView = new PeriodView();
            PeriodView.CurrentWeekChanged += OnPeriodViewCurrentWeekChanged;
            PeriodView.TodayClicked += OnPeriodViewTodayClicked;
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            ((Content as StackLayout)!).Children.Insert(0, PeriodView);
        }

        protected override void SetupEmptyView()
        {
            base.SetupEmptyView();

            if (NothingToShowView is NothingToShowView nothingToShow)
            {
                nothingToShow.Label.Text = Localization.SchedulePage.NoOccurrencesText;
            }
        }

        protected override async Task LoadPageAsync()
        {
            // The window runs from the date of CurrentDate to the date seven days later.
            var since = PeriodView.CurrentDate.Date;
            var till = PeriodView.CurrentDate.AddDays(7).Date;

            List<TimeSlot.Index> timeSlots = null;

            if (TrainerActivity != null)
            {
                var request = new Api.Models.Appointments.TimeSlots.Request
                {
                    TrainerActivityId = TrainerActivity.Id,
                    Since = since,
                    Till = till,
                    ClientId = Resolver.Resolve<IRuntimeSettingsService>().LinkedClients.Current?.Id
                };

                var response = await new AppointmentsController().TimeSlotsAsync(request);

                timeSlots = response?.TimeSlots;
            }
            else if (Service != null)
            {
                var request = new Base.Api.Models.Appointments.TimeSlots.Request
                {
                    ServiceId = Service.Id,
                    LocationId = Resolver.Resolve<IRuntimeSettingsService>().Locations.Current.RealId,
                    Since = since,
                    Till = till,
                    ClientId = Resolver.Resolve<IRuntimeSettingsService>().LinkedClients.Current?.Id
                };

                var response = await new AppointmentsController().TimeSlotsAsync(request);

                var all = response?.TimeSlots?.OrderBy(x => x.Since);

                if (all != null)
                {
                    timeSlots = new List<TimeSlot.Index>();

                    TimeSlot.Index last = null;

                    foreach (var timeSlot in all)
                    {
                        // The slots are sorted by start, and a new block starts only when there is
                        // a gap, so touching slots merge. For 9:00-10:00, 10:00-11:00, 10:30-11:30
                        // and 13:00-14:00 the result is 9:00-11:30 and 13:00-14:00.
                        if (last == null || last.Till < timeSlot.Since)
                        {
                            // Merged blocks are new objects that carry a built service summary and
                            // the current location instead of the server's own activity data.
                            last = new TimeSlot.Index
                            {
                                Since = timeSlot.Since,
                                Till = timeSlot.Till,
                                TrainerActivity = new Api.Models.Serialize.TrainerActivity.Index
                                {
                                    Service = new Api.Models.Serialize.Service.Index
                                    {
                                        Id = Service.Id,
                                        ServiceTitle = Service.ServiceTitle,
                                        DurationInHours = Service.DurationInHours,
                                        DurationInMinutes = Service.DurationInMinutes
                                    },
                                    Location = Resolver.Resolve<IRuntimeSettingsService>().Locations.Current
                                }
                            };

                            timeSlots.Add(last);
                        }
                        else if (timeSlot.Till > last.Till)
                        {
                            last.Till = timeSlot.Till;
                        }
                    }
                }
            }

            if (timeSlots?.Count > 0)
            {
                // Sorting before GroupBy keeps the days in order and the slots within each day in
                // order, because GroupBy keeps first-seen order. Days are the club-time date of
                // each slot's start.
                ItemsSource = (timeSlots.OrderBy(x => x.Since).ThenBy(x => x.Till).GroupBy(x => x.Since.ToClubTime().Date)
                        .Select(grouping => new Headers.GroupingCollections.Day<TimeSlot.Index>(grouping.Key, grouping))).ToList();
            }
            else
            {
                // This covers no Service or TrainerActivity, a null response and an empty result,
                // and leads to the empty view set up in SetupEmptyView.
                ItemsSource = null;
            }
        }

        public override void UpdateView()
        {
            base.UpdateView();

            if (TrainerActivity != null)
            {
                Title = TrainerActivity.Service.ServiceTitle;
            }

            else if (Service != null)
            {
                Title = Service.ServiceTitle;
            }
        }

        private void OnPeriodViewCurrentWeekChanged(PeriodView view, DateTime date)
        {
            UpdateView();
        }

        private void OnPeriodViewTodayClicked(PeriodView sender)
        {
            UpdateView();
        }

        protected void SwitchScheduleToLinkedClient(Api.Models.Serialize.Client.Index client)
        {
            UpdateView();
        }
    }
}
