/*
 * A Grid that shows one booking button for an occurrence, or a spinner while an action runs, and
 * picks the button's text, style class and command from the occurrence's state.
 * UpdateView(IOccurrence) works out an optional booking-opens time and passes everything to the
 * private overload, which chooses one of five layouts. Tapping a booking button raises
 * ActionRequested with the first action, read again from the tapped item. On a detail page, a
 * read-only occurrence offers adding the event to a device calendar. A booking that has not opened
 * yet shows a countdown timer, which rebuilds the view as a Join action when it reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using App.Platform;
using App.Platform.Extensions;
using App.Platform.Forms.Consts;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Providers;
using App.Platform.Services;
using App.Platform.Utils;
using Member.Base.Api.Models.Serialize.Occurrence;
using Member.Base.Services;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Member.Base.Views.Schedule
{
    public class ActionView<T>: Grid
    {
        /// <summary>
        /// Short labels, used on compact rows: Wait shows the plain Join text rather than the
        /// wait-list wording in FullTranslations.
        /// </summary>
        private static readonly Dictionary<Api.Models.Serialize.Occurrence.Action, string> ShortTranslations = new Dictionary<Api.Models.Serialize.Occurrence.Action, string>
        {
            { Api.Models.Serialize.Occurrence.Action.Join, Resolver.Resolve<Localization>().Book },
            { Api.Models.Serialize.Occurrence.Action.Cancel, Resolver.Resolve<Localization>().Cancel },
            { Api.Models.Serialize.Occurrence.Action.Decline, Resolver.Resolve<Localization>().Decline },
            { Api.Models.Serialize.Occurrence.Action.LateCancel, Resolver.Resolve<Localization>().LateCancel },
            { Api.Models.Serialize.Occurrence.Action.Wait, Resolver.Resolve<Localization>().Join },
            { Api.Models.Serialize.Occurrence.Action.Leave, Resolver.Resolve<Localization>().Leave }
        };

        public static readonly Dictionary<Api.Models.Serialize.Occurrence.Action, string> FullTranslations = new Dictionary<Api.Models.Serialize.Occurrence.Action, string>
        {
            { Api.Models.Serialize.Occurrence.Action.Join, Resolver.Resolve<Localization>().Book },
            { Api.Models.Serialize.Occurrence.Action.Cancel, Resolver.Resolve<Localization>().Cancel },
            { Api.Models.Serialize.Occurrence.Action.Decline, Resolver.Resolve<Localization>().Decline },
            { Api.Models.Serialize.Occurrence.Action.LateCancel, Resolver.Resolve<Localization>().LateCancel },
            { Api.Models.Serialize.Occurrence.Action.Wait, Resolver.Resolve<Localization>().JoinWaitList },
            { Api.Models.Serialize.Occurrence.Action.Leave, Resolver.Resolve<Localization>().LeaveWaitList }
        };

        public bool IsOnDetailPage { get; }

        public event Action<T, Api.Models.Serialize.Occurrence.Action> ActionRequested = (b, c) => { };

        protected Button ActionButton { get; }

        protected ActivityIndicator ActivityIndicator { get; }

        /// <summary>
        /// Write-only. Passing true swaps the button for the spinner and clears its text. Passing
        /// false shows the button again, but its text stays empty until UpdateView sets it.
        /// </summary>
        public bool Locked
        {
            set
            {
                ActivityIndicator.IsVisible = value;
                ActionButton.IsVisible = !value;
                if (value)
                {
                    ActionButton.Text = "";
                }
            }
        }

        public ActionView(bool isOnDetailPage = false)
        {
            ActionButton = new Button { StyleClass = new[] { CssClasses.ActionViewExtendedButtonAction } };
            ActivityIndicator = new ActivityIndicator { IsRunning = true, IsVisible = false };

            // This stores a reference, not a copy, so UpdateTranslations writes into the static
            // ShortTranslations that every ActionView shares.
            _actionTranslations = ShortTranslations;

            StyleClass = new[] { CssClasses.ActionView };
            IsOnDetailPage = isOnDetailPage;
            Children.Add(ActionButton);
            Children.Add(ActivityIndicator);
        }

        /// <summary>
        /// Overwrites existing keys and adds new ones, merging rather than replacing; the changes
        /// reach all instances through the shared dictionary.
        /// </summary>
        public void UpdateTranslations(Dictionary<Api.Models.Serialize.Occurrence.Action, string> translations)
        {
            foreach (var translation in translations)
            {
                if (_actionTranslations.ContainsKey(translation.Key))
                {
                    _actionTranslations[translation.Key] = translation.Value;
                }
                else
                {
                    _actionTranslations.Add(translation.Key, translation.Value);
                }
            }
        }

        public void UpdateView(IOccurrence occurrence)
        {
            if (occurrence == null)
            {
                return;
            }

            // Booking opens this many hours before the start, so an occurrence at 18:00 with a
            // value of 24 gets a booking start of 18:00 the day before.
            if (occurrence.RestrictToBookInAdvanceTimeInHours.HasValue)
            {
                var bookingStartDate = occurrence.OccursAt - TimeSpan.FromHours(occurrence.RestrictToBookInAdvanceTimeInHours.Value);
                UpdateView(occurrence.Actions, occurrence.ServiceCategoryId, occurrence.ServiceId, occurrence.IsReadonly, occurrence, bookingStartDate);
                return;
            }

            UpdateView(occurrence.Actions, occurrence.ServiceCategoryId, occurrence.ServiceId, occurrence.IsReadonly, occurrence);
        }

        /// <summary>
        /// The branches are tested in order and the first match wins: a booking that has not opened
        /// yet on a detail page, then a bookable action, then add-to-calendar, then "no booking" on
        /// a detail page, and otherwise a hidden button. Any exception, including a missing
        /// translation key, is logged and swallowed, and the style class is then not applied.
        /// </summary>
        private void UpdateView(List<Api.Models.Serialize.Occurrence.Action> actions, long serviceCategoryId, long serviceId, bool isReadonly, IOccurrence occurrence, DateTime? bookingStartDate = null)
        {
            try
            {
                var cssClass = CssClasses.ActionView;

                // Set again on every call, because the pending-booking and "no booking" branches
                // set Command to null and the calendar branch replaces it.
                ActionButton.Command = new Command<T>(OnActionButtonClicked);

                var texts = Resolver.Resolve<Localization>().OccurrencePage;
                var session = Resolver.Resolve<IRuntimeSettingsService>().Session;
                var isBanned = session.CurrentUserProfile?.IsBookingBanned ?? false;
                // The ids are compared as strings against the club's strike lists; a missing
                // session setting counts as not struck.
                var isServiceCategoryStriked = session.CurrentClubSettings?.StrikeServiceCategoryIds.Contains(serviceCategoryId.ToString()) ?? false;
                var isServiceStriked = session.CurrentClubSettings?.StrikeServiceIds.Contains(serviceId.ToString()) ?? false;

                //just for rules with bookingStartDate
                if (!isReadonly && bookingStartDate.HasValue && IsOnDetailPage && bookingStartDate > DateTimeOffset.Now)
                {
                    cssClass = CssClasses.ActionViewDetailPageReadonly;
                    ActionButton.IsVisible = true;
                    ActionButton.IsEnabled = true;
                    ActionButton.Command = null;

                    // A Join action added later in UpdateTimer is not acted on here while
                    // bookingStartDate is still in the future. UpdateTimer therefore also clears
                    // the restriction, so the next UpdateView skips this branch.
                    if (occurrence.SecondsUntilBookingOpen > 0)
                    {
                        var timeFormat = texts.BookingOpensIn + " {0}";

                        // Only one countdown runs per view: an older timer is disposed before a
                        // new one is created.
                        _timer?.Dispose();
                        _timer = new MasterTimer(_ => { UpdateTimer(occurrence, timeFormat); }, 0, 1000);
                    }
                    else
                    {
                        ActionButton.Text = texts.BookingOpens + bookingStartDate.Value.ToClubTime().ToString(texts.BookingAvailableDateFormat, Resolver.Resolve<Localization>().Culture).ToUpper();
                    }

                }
                else if (!isReadonly && actions?.Count > 0 && (!isBanned || (!isServiceCategoryStriked && !isServiceStriked)))
                {
                    var action = actions.First();
                    ActionButton.IsEnabled = true;
                    ActionButton.Text = _actionTranslations[action];
                    ActionButton.CommandParameter = occurrence;

                    // The enum's name is appended, so a Join action gives ActionView followed by
                    // "Join".
                    cssClass = $"{CssClasses.ActionView}{action}";
                    ActionButton.IsVisible = true;

                }
                else if (isReadonly && IsOnDetailPage)
                {
                    ActionButton.IsEnabled = true;
                    ActionButton.Text = texts.AddToCalendar;
                    ActionButton.CommandParameter = occurrence;
                    ActionButton.Command = new Command<IOccurrence>(OnAddToCalendar);

                    cssClass = CssClasses.ActionViewAddToCalendar;
                    ActionButton.IsVisible = true;
                }
                else if (IsOnDetailPage)
                {
                    ActionButton.Text = texts.NoBookingAvailable;
                    ActionButton.Command = null;

                    cssClass = CssClasses.ActionViewDetailPageReadonly;
                }
                else
                {
                    cssClass = CssClasses.ActionViewReadonly;
                    ActionButton.IsVisible = false;
                }

                this.SetStyleClass(cssClass);
            }
            catch (Exception e)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Error(e.Message, e);
            }
        }

        /// <summary>
        /// The command parameter is the occurrence, so the action list is read from its "Actions"
        /// property by name rather than through IOccurrence. An empty or missing list raises
        /// nothing.
        /// </summary>
        protected void OnActionButtonClicked(T sender)
        {
            if (Kvc.GetPropertyValue(sender, "Actions") is List<Api.Models.Serialize.Occurrence.Action> actions && actions.Count > 0)
            {
                ActionRequested(sender, actions.FirstOrDefault());
            }
        }

        /// <summary>
        /// Runs as async void from a button command, so every failure must be caught and logged
        /// here. Calendar read and write must both be granted; the reminders permission only
        /// decides whether a one-hour reminder is attached.
        /// </summary>
        private async void OnAddToCalendar(IOccurrence occurrence)
        {
            try
            {
                var permissionService = Resolver.Resolve<IPermissionsService>();

                var requestResult = await permissionService.CheckAndRequestPermissionsAsync(new Permissions.BasePermission[] { new Permissions.CalendarRead(), new Permissions.CalendarWrite() });
                var remindersResult = await permissionService.CheckAndRequestPermissionAsync(new Permissions.Reminders());

                if (requestResult.Values.Any(x => x != PermissionStatus.Granted))
                {
                    return;
                }

                var page = App.Platform.Forms.Application.Instanse.MainPage;
                var localization = Resolver.Resolve<Localization>();

                Plugin.Calendars.Abstractions.Calendar selectedCalendar = null;


                var calendarsResult = await CrossCalendars.Current.GetCalendarsAsync();
                var calendars = calendarsResult.Where(c => c.CanEditEvents);

                // The list offers only calendars that can edit events; the choice comes back as
                // the button text, which is then matched against these names.
                var selectCalendarResult = await page.DisplayActionSheet(
                    localization.SelectCalendar,
                    localization.Cancel,
                    localization.CreateNewCalendar,
                    calendars.Select(x => x.Name).ToArray());

                if (selectCalendarResult == localization.CreateNewCalendar)
                {
                    var inputResult = await page.DisplayPromptAsync(localization.EnterCalendarName, null, localization.Done, localization.Cancel);
                    // An empty or cancelled prompt leaves selectedCalendar null, so no event is
                    // added and no alert is shown.
                    if (!string.IsNullOrEmpty(inputResult))
                    {
                        selectedCalendar = await CrossCalendars.Current.CreateCalendarAsync(inputResult);
                    }
                }
                else
                {
                    // If two editable calendars share a name, the first one wins. Cancel matches
                    // no name and leads to no event.
                    selectedCalendar = calendars.FirstOrDefault(x => x.Name == selectCalendarResult);
                }

                if (selectedCalendar != null)
                {

                    var start = occurrence.OccursAt;

                    var eventData = new CalendarEvent
                    {
                        Name = occurrence.ServiceTitle + " " + localization.At + " " + occurrence.Place,
                        Start = start,
                        End = start.Add(occurrence.Duration),
                    };

                    if (remindersResult == PermissionStatus.Granted)
                    {
                        eventData.Reminders = new List<CalendarEventReminder> { new CalendarEventReminder { TimeBefore = TimeSpan.FromHours(1) } };
                    }

                    await CrossCalendars.Current.AddOrUpdateEventAsync(selectedCalendar, eventData);

                    await page.DisplayAlert(string.Format(localization.AddCalendarEventSuccessPattern, selectedCalendar.Name), null, localization.OccurrencePage.Ok);
                }

            }
            catch (Exception e)
            {
                Resolver.Resolve<ILoggingServiceProvider>().Error(e.Message, e);
            }
        }

        /// <summary>
        /// Runs on the UI thread because it changes the button. Each call shows the remaining time
        /// and takes one second off, so 125 seconds is shown as "02m 05s".
        /// </summary>
        private void UpdateTimer(IOccurrence occurrence, string timeFormat)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (occurrence.SecondsUntilBookingOpen > 0)
                {
                    ActionButton.Text = string.Format(timeFormat, TimeSpan.FromSeconds(occurrence.SecondsUntilBookingOpen.GetValueOrDefault()).ToString(@"mm\m\ ss\s"));
                    occurrence.SecondsUntilBookingOpen--;
                }
                else
                {
                    // When the countdown ends, the timer is stopped and the occurrence is changed
                    // to look open: no advance restriction and a Join action. UpdateView then
                    // takes the bookable branch.
                    Dispose();

                    occurrence.RestrictToBookInAdvanceTimeInHours = null;
                    occurrence.SecondsUntilBookingOpen = -1;
                    occurrence.Actions.Add(Api.Models.Serialize.Occurrence.Action.Join);
                    UpdateView(occurrence);
                }
            });
        }

        #region Destruction

        /// <summary>
        /// Stops the countdown; nulling the field makes a second call do nothing.
        /// </summary>
        public void Dispose()
        {
            _timer?.Dispose();
            _timer = null;
        }

        private MasterTimer _timer;
        private readonly Dictionary<Api.Models.Serialize.Occurrence.Action, string> _actionTranslations;

        #endregion
    }
}
