/*
 * Shows one occurrence, fetched by ModelId, and runs the client's booking actions on it through an
 * ActionView. SetupControls builds the action view and the description parts and subscribes to the
 * app's minimize and maximize events. LoadPageAsync fetches the occurrence, and OnPageLoaded
 * copies it into the labels. PerformAction carries an action through optional confirmation,
 * room-map spot selection, the API call, and follow-ups such as a waitlist retry or a credits
 * prompt. While the app is backgrounded, the booking-open countdown is adjusted by the time spent
 * away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Forms.Pages;
using Member.Base.Commands;
using Member.Base.Views;
using Member.Base.Views.Schedule;
using Xamarin.Forms;

namespace Member.Base.Pages.Schedule
{
    [App.Platform.Ioc.Provides(typeof(OccurrencePage))]
    public class OccurrencePage : AsyncContentPage
    {
        /// <summary>
        /// This is null-checked in OnPageLoaded, so a layout may leave it unset.
        /// </summary>
        protected Image LogoImage { get; set; }
        /// <summary>
        /// TimeLabel, ServiceTitleLabel, BigServiceTitleLabel and LocationLabel are written in
        /// OnPageLoaded without null checks, so they must be assigned before the page loads.
        /// </summary>
        protected Label TimeLabel;
        protected Label ServiceTitleLabel;
        public Label BigServiceTitleLabel { get; set; }
        protected Label LocationLabel;
        public Label ServiceDurationLabel { get; set; }
        protected Label ServiceDescriptionLabel { get; set; }
        public Label ServiceGroupSizeLabel { get; set; }
        protected Views.Schedule.ActionView<Api.Models.Serialize.Occurrence.Form> ActionView;
        protected StackLayout ServiceDescriptionLayout;

        /// <summary>
        /// This must be set before LoadPageAsync runs, because it is the id sent to the show
        /// request.
        /// </summary>
        public long ModelId { get; set; }
        public long ActivityCategoryId { get; set; }
        public Api.Models.Serialize.Occurrence.Form Model { get; set; }

        /// <summary>
        /// Set by the minimize handler and cleared on appearing or maximizing. The disappear timer
        /// reads it to decide whether to drop the app-event subscriptions.
        /// </summary>
        private bool _isMinimized;
        /// <summary>
        /// This is the UTC moment of the last minimize, which the maximize handler subtracts to get
        /// the seconds spent in the background.
        /// </summary>
        private DateTime _lockedTime;
        protected override void SetupControls()
        {
            base.SetupControls();
            
            this.ActionView = new Member.Base.Views.Schedule.ActionView<Member.Base.Api.Models.Serialize.Occurrence.Form>(true);
            // Each action the view raises arrives at PerformAction together with the occurrence
            // form it belongs to.
            this.ActionView.ActionRequested += new Action<Api.Models.Serialize.Occurrence.Form, Member.Base.Api.Models.Serialize.Occurrence.Action>(this.PerformAction);
            this.ActionView.UpdateTranslations(Member.Base.Views.Schedule.ActionView<Member.Base.Api.Models.Serialize.Occurrence.Form>.FullTranslations);
            
            this.ServiceDurationLabel = new Label()
            {
                ClassId = "DurationLabel",
                StyleId = "DurationLabel"
            };
            
            var label = new Label();
            
            label.StyleClass = new[] {"ScrollerStackLayoutLabel"};
            label.ClassId = "DescriptionLabel";
            label.StyleId = "DescriptionLabel";
            this.ServiceDescriptionLabel = label;
            
            this.ServiceGroupSizeLabel = new Label()
            {
                ClassId = "GroupSizeLabel",
                StyleId = "GroupSizeLabel"
            };
            
            var stackLayout = new StackLayout()
            {
                ClassId = "ServiceDescription"
            };
            
            stackLayout.Children.Add(this.ServiceDescriptionLabel);
            this.ServiceDescriptionLayout = stackLayout;
            this.ToolbarLocationsButton = this.GetToolbarLocationsButton(true);
            // These subscriptions are removed only by the delayed check in OnDisappearing.
            App.Platform.Ioc.Resolver.Resolve<App.Platform.Forms.Application>().OnApplicationMinimized += this.OnApplicationMinimized;
            App.Platform.Ioc.Resolver.Resolve<App.Platform.Forms.Application>().OnApplicationMaximized += this.OnApplicationMaximized;
        }
        protected override async Task LoadPageAsync()
        {
            // The client id comes from the current linked client and is null when there is none.
            var response =
                await new Member.Base.Api.Controllers.Schedule.OccurrencesController().ShowAsync(this.ModelId,
                    new Member.Base.Api.Models.Occurrences.Show.Request()
                    {
                        ClientId = App.Platform.Ioc.Resolver.Resolve<Member.Base.Services.IRuntimeSettingsService>()
                            .LinkedClients?.Current?.Id
                    });
            this.Model = response.Occurrence;
            // The action view is hidden only for a loaded occurrence that is in the past. A null
            // model or a future one leaves it as it is.
            if (!(this.Model?.IsPast ?? false))
                return;
            this.ActionView.IsVisible = false;
        }

        protected override void OnPageLoaded()
        {
            // Without a model nothing is filled in, so the labels keep their previous text.
            if (this.Model == null)
                return;
            if (this.LogoImage != null)
            {
                if (!string.IsNullOrEmpty(this.Model.ServiceLogoUrl))
                {
                    this.LogoImage.Source = ImageSource.FromUri(new Uri(this.Model.ServiceLogoUrl));
                    this.LogoImage.IsVisible = true;
                }
                else
                    this.LogoImage.IsVisible = false;
            }
            
            // OccursAt is converted to club time and then formatted with the localized pattern and
            // culture.
            TimeLabel.Text = App.Platform.Utils.DateTimeExtension.ToClubTime(this.Model.OccursAt)
                .ToString(this.Localization.OccurrencePage.TimeLabelFormat, this.Localization.Culture);
            
            this.ServiceTitleLabel.Text = this.Model.ServiceTitle;
            this.BigServiceTitleLabel.Text = this.Model.ServiceTitle;
            // For example, location "Main" with sublocation "Main" gives "at Main", while
            // sublocation "Studio 2" gives "at Main (Studio 2)".
            this.LocationLabel.Text = this.Model.LocationName == this.Model.SubLocationName
                ? "at " + this.Model.LocationName
                : "at " + this.Model.LocationName + " (" + this.Model.SubLocationName + ")";
            // TotalMinutes is a double, so a 45-minute duration is passed as 45.
            this.ServiceDurationLabel.Text =
                string.Format(this.Localization.OccurrencePage.DurationLabelFormat, this.Model.Duration.TotalMinutes);
            this.ServiceGroupSizeLabel.Text =
                string.Format(this.Localization.OccurrencePage.GroupSizeLabelFormat, this.Model.ServiceGroupSize);
            this.ServiceDescriptionLabel.Text = this.Model.ServiceDescription;
            // The whole description block is hidden when the text is null or empty.
            this.ServiceDescriptionLayout.IsVisible = !string.IsNullOrEmpty(this.Model.ServiceDescription);
            this.ActionView.UpdateView(this.Model);
        }

        protected override void SetupLayout()
        {
            this.ClassId = nameof (OccurrencePage);
            var stackLayout = new StackLayout();
            stackLayout.Children.Add(new StackLayout()
            {
                Children = {
                    this.BigServiceTitleLabel, 
                    new StackLayout()
                    {
                        ClassId = "Occurrence",
                        Children = {
                            new StackLayout()
                            {
                                Children = {
                                    this.TimeLabel,
                                    this.ServiceTitleLabel,
                                    this.LocationLabel
                                }
                            },
                            this.ActionView
                        }
                    },
                    new StackLayout()
                    {
                        ClassId = "ServiceSummary",
                        Children = {
                          this.ServiceDurationLabel,
                          this.ServiceGroupSizeLabel,
                        }
                    },
                    this.ServiceDescriptionLayout
                }
            });
            this.Content = stackLayout;
            // When the booking client is changed in this toolbar, OnLinkedClientChanged runs and
            // redraws the page.
            this.BottomToolbar = new LinkedClientsBottomToolbar(null, null)
            {
                OnBookingClientChanged = new Action<Api.Models.Serialize.Client.Index>(this.OnLinkedClientChanged)
            };
            (this.Content as StackLayout).Children.Add(this.BottomToolbar);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this._isMinimized = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Unsubscribing waits 500 ms. If the page disappeared because the app went to the
            // background, the minimize handler has set the flag by then, and the handlers stay
            // attached so the maximize handler can still run. Returning false makes the timer fire
            // only once.
            Device.StartTimer(TimeSpan.FromMilliseconds(500.0), () =>
            {
                if (!this._isMinimized)
                {
                    App.Platform.Ioc.Resolver.Resolve<App.Platform.Forms.Application>().OnApplicationMinimized -= this.OnApplicationMinimized;
                    App.Platform.Ioc.Resolver.Resolve<App.Platform.Forms.Application>().OnApplicationMaximized -= this.OnApplicationMaximized;
                }

                return false;
            });
        }

        private void OnApplicationMinimized()
        {
            this._isMinimized = true;
            // The action view is disposed and the time recorded, so the countdown can be corrected
            // on return.
            this.ActionView?.Dispose();
            this._lockedTime = DateTime.UtcNow;
        }

        private void OnApplicationMaximized()
        {
            this._isMinimized = false;
            if (this.Model == null)
                return;
            // This is the wall-clock time spent in the background.
            var timeSpan = DateTime.UtcNow - this._lockedTime;
            // The countdown is reduced by whole seconds away. For example, 120 seconds left and
            // 90.7 seconds away leaves 30, while 150 seconds away leaves -30. A null countdown
            // stays null.
            this.Model.SecondsUntilBookingOpen =
                this.Model.SecondsUntilBookingOpen.HasValue
                    ? this.Model.SecondsUntilBookingOpen.Value - (int) timeSpan.TotalSeconds
                    : new int?();
            int? secondsUntilBookingOpen = this.Model.SecondsUntilBookingOpen;
            int threshold = 0;
            // This fires only when a countdown exists and has reached zero or below. The booking
            // is then treated as open: the advance-booking restriction is cleared, the countdown
            // is pinned at -1, and Join is offered if the Actions list exists.
            if (secondsUntilBookingOpen.GetValueOrDefault() <= threshold & secondsUntilBookingOpen.HasValue)
            {
                this.Model.RestrictToBookInAdvanceTimeInHours = new long?();
                this.Model.SecondsUntilBookingOpen = new int?(-1);
                this.Model.Actions?.Add(Member.Base.Api.Models.Serialize.Occurrence.Action.Join);
            }
            
            this.ActionView?.UpdateView(this.Model);
        }

        /// <summary>
        /// This is async void, so callers cannot await it. Any exception is logged in the catch
        /// block and goes no further.
        /// </summary>
        protected async void PerformAction(Member.Base.Api.Models.Serialize.Occurrence.Form occurrence,
            Member.Base.Api.Models.Serialize.Occurrence.Action action)
        {
            try
            {
                // The view stays locked for the whole round trip so a second tap cannot send a
                // parallel action. Early returns unlock it.
                this.ActionView.Locked = true;
                // A late cancel needs confirmation. Declining unlocks the view and redraws it from
                // the occurrence it was given.
                if (action == Api.Models.Serialize.Occurrence.Action.LateCancel)
                {
                    if (!await this.DisplayAlert(this.Localization.OccurrencePage.Warning,
                        this.Localization.SchedulePage.LateCancelWarning,
                        this.Localization.SettingsEditBillingAddressPage.Ok,
                        this.Localization.OccurrencePage.Cancel))
                    {
                        this.ActionView.Locked = false;
                        this.ActionView.UpdateView(occurrence);
                        return;
                    }
                }

                Member.Base.Api.Controllers.Schedule.OccurrencesController.ActionResponse actionResponse;
                // Joining a class with a room map first runs a server precheck. The client then
                // picks a spot, which is written into occurrence.RoomMapSpotId before the real
                // Join is sent.
                if (action == Api.Models.Serialize.Occurrence.Action.Join && this.Model.WithRoomMap)
                {
                    var precheckResult =
                        await new Api.Controllers.Schedule.OccurrencesController().PerformActionAsync(occurrence, Api.Models.Serialize.Occurrence.Action.Precheck,
                        App.Platform.Ioc.Resolver.Resolve<Member.Base.Services.IRuntimeSettingsService>().LinkedClients.Current);
                    if (!precheckResult.Success)
                    {
                        await OccurrencesControllerHelpers.DisplayAlertForErrorsInOccurenceResult(this, precheckResult);
                        this.ActionView.Locked = false;
                        this.UpdateView();
                        return;
                    }

                    var roomResponse = await new Api.Controllers.Schedule.OccurrencesController().RoomMapAsync(occurrence.Id, null);
                    // If the room map request returns no occurrence, the spot picker is skipped
                    // and the Join goes ahead without a spot.
                    if (roomResponse.Occurrence != null)
                    {
                        var roomMapPage = new RoomMapPage()
                        {
                            Model = roomResponse.Occurrence,
                            OccursAt = occurrence.OccursAt,
                            ServiceTitle = occurrence.ServiceTitle,
                            SpotSelectedAction = spotId => occurrence.RoomMapSpotId = spotId
                        };
                        await App.Platform.Forms.Helpers.NavigationHelper.PushWithActionAsync(this.Navigation, roomMapPage, true);
                        roomMapPage.UpdateView();
                        // A false result means the map page was left without confirming a spot, so
                        // nothing is booked.
                        if (!await roomMapPage.WaitForResult())
                        {
                            this.ActionView.Locked = false;
                            this.UpdateView();
                            return;
                        }
                    }
                }

                actionResponse = await new Member.Base.Api.Controllers.Schedule.OccurrencesController().PerformActionAsync(occurrence, action,
                    App.Platform.Ioc.Resolver.Resolve<Member.Base.Services.IRuntimeSettingsService>().LinkedClients.Current);
                if (!actionResponse.Success)
                {
                    // A credits error leads to the category-aware purchase prompt instead of the
                    // generic error alert.
                    if (actionResponse.IsNotEnoughCreditsError)
                        await this.NotEnoughCreditsHandler(action);
                    else if (actionResponse.Result != null && actionResponse.Result.AttendeesCountViolated == true)
                    {
                        // When the class is full, the same client is retried as a waitlist entry,
                        // using the form the server returned. If that call fails or the client is
                        // not waiting afterwards, no message is shown.
                        actionResponse = await new Member.Base.Api.Controllers.Schedule.OccurrencesController().PerformActionAsync(actionResponse.Result,
                            Api.Models.Serialize.Occurrence.Action.Wait, App.Platform.Ioc.Resolver.Resolve<Member.Base.Services.IRuntimeSettingsService>().LinkedClients.Current);
                        if (actionResponse.Success && actionResponse.Result.IsWaiting)
                        {
                            long serviceGroupSize = actionResponse.Result.ServiceGroupSize;
                            // The displayed place counts the class spots too. For example, group
                            // size 10 and waitlist position 3 shows 10 and 13.
                            long waitingListNumber = actionResponse.Result.ServiceGroupSize +
                                        actionResponse.Result.PositionOnWaitingList;
                            string message = string.Format(this.Localization.OccurrencePage.NumberInWaitingListMessage,
                                serviceGroupSize, waitingListNumber);
                            await this.DisplayAlert(this.Localization.OccurrencePage.AddedToWaitList, message,
                                this.Localization.OccurrencePage.Ok);
                        }
                    }
                    else
                        await OccurrencesControllerHelpers.DisplayAlertForErrorsInOccurenceResult(this, actionResponse);
                }
                else
                {
                    // A successful action can still carry warnings, and these are shown before the
                    // booking event is sent to RateMe for Join or Wait.
                    await OccurrencesControllerHelpers.DisplayWarningsForOccurenceResult(this, actionResponse);
                    if (action == Api.Models.Serialize.Occurrence.Action.Join ||
                        action == Api.Models.Serialize.Occurrence.Action.Wait)
                        await App.Platform.Ioc.Resolver.Resolve<RateMe>().EventSuccessfullBooking();
                }

                // This is reached after success, after the failure branches that show their own
                // alerts, and after the waitlist retry.
                this.ActionView.Locked = false;
                this.UpdateView();
            }
            catch (Exception ex)
            {
                App.Platform.Ioc.Resolver.Resolve<App.Platform.Providers.ILoggingServiceProvider>().Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Loads the service categories shown in the member app and looks for the one matching this
        /// occurrence. If it is found, the client is offered a way to buy a plan; otherwise a plain
        /// can't-join alert is shown.
        /// </summary>
        protected virtual async Task NotEnoughCreditsHandler(Member.Base.Api.Models.Serialize.Occurrence.Action action)
        {
            Member.Base.Api.Models.Serialize.ServiceCategory.Index category = null;
            var request = new Member.Base.Api.Models.ServiceCategories.Index.Request()
            {
                UnifiedFilters = new Member.Base.Api.Models.ServiceCategories.Index.Request.UnifiedFiltersHash()
                {
                    ShowInMemberApp = true
                }
            };
            var list = await new Member.Base.Api.Controllers.Services.ServiceCategoriesController().IndexAsync(request);
            // A null category list or no matching id both leave category null.
            category = list.ServiceCategories?.FirstOrDefault(x => x.Id == Model.ServiceCategoryId);

            if (category != null)
            {
                string text = Localization.OccurrencePage.CantJoinMessage;
                try
                {
                    // Prefers the localized no-active-plan error text. Any failure in the nested
                    // lookup, such as a missing key, leaves the generic message.
                    text = Localization.BookTimeslotPage.Errors["client_ids"][Brasalia.Core.Api.Models.Serialize.Error.Index.TypeEnum.NoActivePlan];
                }
                catch
                {
                    // ignored
                }

                // DisplayAlert returns true for the accept button, which here is the buy button.
                if (await this.DisplayAlert(this.Localization.OccurrencePage.CantJoin,
                    text, 
                    this.Localization.BookTimeslotPage.BuyButton, this.Localization.OccurrencePage.Ok))
                {
                    // The command's callback sets the matched category as current, so the packages
                    // page can use it.
                    var navigationCommand = new DetailNavigationCommand<Pages.ServicePackage.ServicePackagesPage>(page =>
                    {
                        App.Platform.Ioc.Resolver.Resolve<Member.Base.Services.IRuntimeSettingsService>()
                            .ServiceCategories.Current = category;
                    });
                    navigationCommand.Execute(null);
                }
            }
            else 
            {
                await this.DisplayAlert(this.Localization.OccurrencePage.CantJoin,
                    this.Localization.OccurrencePage.CantJoinMessage,
                    this.Localization.OccurrencePage.Ok);
            }
        }

        private void OnLinkedClientChanged(Api.Models.Serialize.Client.Index client)
        {
            this.UpdateView();
        }
    }
}
