/*
 * Shows one week of class occurrences as a paged collection list, placing a day-header string
 * before each new day's items, and handles the booking actions started from each row.
 * LoadPageAsync, Reload from the period view or the bottom toolbar, and the list's remaining-items
 * event all go through LoadMore, which calls UpdateTableViewFromTaskResult. That method builds a
 * request from the filters and shared runtime settings and appends the returned page. The paging
 * fields _startIndex, _itemsCount and _isLoadMore are reset before each fresh load. LoadWithParams
 * sets filters from link parameters while _isReady blocks page loads, then reloads.
 */
using App.Platform.Api;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Providers;
using App.Platform.Utils;
using App.Platform.ViewModels;
using Brasalia.Core.Api;
using ErrorIndex = Brasalia.Core.Api.Models.Serialize.Error.Index;
using ActivityCategory = Member.Base.Api.Models.Serialize.ActivityCategory;
using Client = Member.Base.Api.Models.Serialize.Client;
using MobileApplicationSection = Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Occurrence = Member.Base.Api.Models.Serialize.Occurrence;
using Service = Member.Base.Api.Models.Serialize.Service;
using ServiceCategory = Member.Base.Api.Models.Serialize.ServiceCategory;
using Trainer = Member.Base.Api.Models.Serialize.Trainer;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Api.Controllers.Services;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Occurrences.Index;
using Member.Base.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Client;
using Member.Base.Api.Models.Serialize.Occurrence;
using Member.Base.Api.Models.Serialize.Service;
using Member.Base.Api.Models.Serialize.ServiceCategory;
using Member.Base.Commands;
using Member.Base.Cells;
using Member.Base.Cells.CollectionCells;
using Member.Base.Headers;
using Member.Base.Pages.ServicePackage;
using Member.Base.Services;
using Member.Base.Views;
using Member.Base.Views.BottomToolbars;
using Member.Base.Views.Schedule;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Member.Base.Pages.Schedule
{
    [XamlRef("BaseSchedulePage")]
    public abstract class BaseSchedulePage : AsyncStarredListViewPage<CollectionOccurrenceCell>
    {
        #region Public Properties

		public long[] DefaultLocation { get; set; }

		public long[] DefaultServiceCategories { get; set; }

		public override bool UseCollectionView => true;

        public Service.Index Service { get; set; }

        public ActivityCategory.Index ActivityCategory
        {
            get;
            set;
        }

        public Trainer.Index Trainer
        {
            get;
            set;
        }

        #endregion Public Properties

        #region Protected Fields

        /// <summary>
        /// Created here so the field is never null, but SetupTopBar replaces it with the instance
        /// that is actually shown and wired to Reload.
        /// </summary>
        protected PeriodView PeriodView = new PeriodView();

        protected WeekSelector WeekSelector;

        /// <summary>
        /// One action view shared by every occurrence row; the template selector refreshes it for
        /// each model, and Locked blocks it while an action request is running.
        /// </summary>
        protected ActionView<Occurrence.Index> OccurrenceActionView =
            new ActionView<Occurrence.Index>(isOnDetailPage: false);

        /// <summary>
        /// Every occurrence loaded since the last reset; its count is the next page's start offset
        /// and the size used when the list is rebuilt after an action.
        /// </summary>
        protected List<Occurrence.Index> Occurrences;

        protected bool IsFiltersLoaded;

        #endregion Protected Fields

        #region Private Fields

        private ActivityIndicator _loadMoreIndicator;

        /// <summary>
        /// Page size for each request: 20 for a normal load, or the number already loaded when
        /// UpdateScheduleOccurrence rebuilds the list in one request.
        /// </summary>
        private int _itemsCount = 20;

        /// <summary>
        /// Offset of the next page; zero means the next result replaces the list instead of being
        /// appended.
        /// </summary>
        private int _startIndex;

        /// <summary>
        /// False once the server returns an empty page, which stops further LoadMore calls until a
        /// reset sets it true again.
        /// </summary>
        private bool _isLoadMore;

        /// <summary>
        /// Belongs to the latest index request; a newer request cancels it and replaces it, so
        /// older responses can be recognised and dropped.
        /// </summary>
        private CancellationTokenSource _cts;
		/// <summary>
		/// Set to false while LoadWithParams applies link parameters, so LoadPageAsync does not
		/// load with half-set filters.
		/// </summary>
		private bool _isReady = true;

		#endregion Private Fields

		protected IRuntimeSettingsService RuntimeSettings;
        #region Protected Methods
        public BaseSchedulePage(IRuntimeSettingsService runtimeSettings)
        {
			RuntimeSettings = runtimeSettings;
		}
        protected override void SetupUI()
        {
            base.SetupUI();

            LoadScheduleDefaults();
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            _loadMoreIndicator = new ActivityIndicator
            {
                IsRunning = true,
                IsVisible = false
            };
            
            _loadMoreIndicator.SetStyleClass("LoadMoreIndicator");

            // With the progressive bottom bar the locations button is removed again and the
            // rollers toolbar takes over location filtering; otherwise the subclass-overridable
            // SetupBottomBar supplies the toolbar.
            ToolbarLocationsButton = GetToolbarLocationsButton(false);

            if (UIConfig.IsProgressiveBottomBar)
            {
                ToolbarLocationsButton = null;
				BottomToolbar = new RollersBottomToolbar();
            }
            else
            	BottomToolbar = SetupBottomBar();
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            ClassId = "SchedulePage";
            // Rows are top bar, list and bottom toolbar; the load-more indicator is placed in the
            // same row as the list and overlays it.
            var rootGrid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Star},
                    new RowDefinition {Height = GridLength.Auto}
                }
            };

            rootGrid.Children.Add(SetupTopBar());
            rootGrid.Children.Add(SetupListView(), 0, 1);
            rootGrid.Children.Add(_loadMoreIndicator, 0, 1);
            if (BottomToolbar != null)
            {
                rootGrid.Children.Add(BottomToolbar, 0, 2);
            }

            Content = rootGrid;
        }

        protected override void BaseContentStackLayoutOnSizeChanged(object sender, EventArgs e)
        {
            if (Content is Layout<View> mainLayout)
            {
                // The indicator is left out of the sum because it shares the list's row and does
                // not take height of its own.
                var elementsHeight = mainLayout.Children.Sum(x => x != _loadMoreIndicator ? x.Height : 0);
                CollectionList.HeightRequest = mainLayout.Height - elementsHeight;
            }
        }

        protected virtual void LoadScheduleDefaults()
        {
        }

        protected virtual ServiceCategoryAndLinkedClientsBottomToolbar SetupBottomBar()
        {
            // Changing the booking client or the service category on this toolbar reloads the
            // schedule through the two virtual handlers below.
            return new ServiceCategoryAndLinkedClientsBottomToolbar(MobileApplicationSection.Section.Timetable)
            {
                OnBookingClientChanged = SwitchScheduleToLinkedClient,
                OnServiceCategoryChanged = SwitchScheduleToServiceCategory
            };
        }

        /// <summary>
        /// With the progressive bottom bar, the rollers take the location (all clubs allowed) and
        /// linked-client filters; a change reloads the schedule.
        /// </summary>
        protected void TryApplyProgressiveBottomFilters()
        {
            // Does nothing unless SetupControls created the rollers toolbar, which only happens
            // when the progressive bottom bar is on.
            if (BottomToolbar is RollersBottomToolbar rollers)
            {
                rollers.WithLocations(false, Reload, null, null, true).WithLinkedClients(Reload).Build();
            }
        }

        protected virtual View SetupTopBar()
        {
            // Both a week change and the Today button reload from the first page, using
            // PeriodView.CurrentDate as the start of the range.
            PeriodView = new PeriodView();
            PeriodView.CurrentWeekChanged += (sender, week) => { Reload(); };
            PeriodView.TodayClicked += (sender) => { Reload(); };
            return PeriodView;
        }

        protected View SetupListView()
        {
            OccurrenceActionView.ActionRequested += OnOccurrenceAction;

            CollectionList.SelectionMode = SelectionMode.None;
            // The first callback gives each occurrence cell the shared action view, updated for
            // that row's model; the second opens the occurrence detail page for the tapped item.
            CollectionList.ItemTemplate = new TemplateSelector(model =>
            {
                model = model.GetModelFromObject<Occurrence.Index>();
                OccurrenceActionView.UpdateView(model as Occurrence.Index);
                return OccurrenceActionView;
            }, model =>
            {
                model = model.GetModelFromObject<Occurrence.Index>();
                new PushNavigationCommand<OccurrencePage>(Navigation, page =>
                {
                    page.ModelId = ((Occurrence.Index) model).Id;
                }).Execute(null);
            });
            // Scrolling near the end of the list asks for the next page; LoadMore decides whether
            // a request is actually sent.
            CollectionList.RemainingItemsThresholdReached += CollectionViewOnRemainingItemsThresholdReached;

            return CollectionList;
        }

        protected override void SetupEmptyView()
        {
            base.SetupEmptyView();
            if (NothingToShowView is NothingToShowView emptyView) emptyView.Label.Text = Localization.SchedulePage.NoOccurrencesText;
            CollectionList.EmptyView = EmptyView;
        }

        /// <summary>
        /// These four actions remove the client from the occurrence; the result is passed to
        /// UpdateScheduleOccurrence only when the action succeeded.
        /// </summary>
        protected bool IsDestructiveAction(Occurrence.Action action)
        {
            switch (action)
            {
                case Occurrence.Action.Cancel:
                case Occurrence.Action.LateCancel:
                case Occurrence.Action.Leave:
                case Occurrence.Action.Decline:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// async void, so every failure has to be caught here; the catch logs it and unlocks and
        /// redraws the row so it is not left disabled.
        /// </summary>
        protected async void OnOccurrenceAction(Occurrence.Index occurrence, Occurrence.Action action)
        {
            try
            {
                OccurrenceActionView.Locked = true;

                // A late cancellation needs confirmation; answering Cancel restores the row
                // without calling the server.
                if (action == Occurrence.Action.LateCancel)
                {
                    if (!await DisplayAlert(Localization.SchedulePage.Warning,
                        Localization.SchedulePage.LateCancelWarning,
                        Localization.SchedulePage.Ok,
                        Localization.SchedulePage.Cancel))
                    {
                        OccurrenceActionView.Locked = false;
                        OccurrenceActionView.UpdateView(occurrence);
                        return;
                    }
                }

                // The action is performed for the currently selected linked client, or for no
                // client when none is selected.
                var result = await new OccurrencesController().PerformActionAsync(occurrence, action, Resolver.Resolve<IRuntimeSettingsService>().LinkedClients.Current);

                if (!result.Success)
                {
                    if (result.IsNotEnoughCreditsError)
                    {
                        await NotEnoughCreditsHandler(occurrence, action);
                    }
                    else if (result.Result != null && result.Result.AttendeesCountViolated)
                    {
                        // When the class is full the same occurrence, as returned by the server,
                        // is retried as a waiting-list request.
                        action = Occurrence.Action.Wait;

                        result = await new OccurrencesController().PerformActionAsync(result.Result, action, Resolver.Resolve<IRuntimeSettingsService>().LinkedClients.Current);

                        if (result.Success && result.Result.IsWaiting)
                        {
                            long size = result.Result.ServiceGroupSize;
                            // The message shows the group size and an absolute place: with a group
                            // size of 10 and PositionOnWaitingList 2 it shows 10 and 12.
                            long position = result.Result.ServiceGroupSize + result.Result.PositionOnWaitingList;

                            var desc = string.Format(Localization.OccurrencePage.NumberInWaitingListMessage, size,
                                position);

                            await DisplayAlert(Localization.OccurrencePage.AddedToWaitList, desc, Localization.OccurrencePage.Ok);
                        }
                    }
                    else
                    {
                        await OccurrencesControllerHelpers.DisplayAlertForErrorsInOccurenceResult(this, result);
                    }
                }
                else
                {
                    await OccurrencesControllerHelpers.DisplayWarningsForOccurenceResult(this, result);

                    if (action == Occurrence.Action.Join || action == Occurrence.Action.Wait)
                    {
                        // Only successful joins and waiting-list entries count as a booking for
                        // the rating prompt.
                        await Resolver.Resolve<RateMe>().EventSuccessfullBooking();
                    }
                }

                OccurrenceActionView.Locked = false;

                // update view after
                await UpdateScheduleOccurrence(occurrence, result.Success && IsDestructiveAction(action));
            }
            catch (Exception e)
            {
                Resolver.Resolve<ILoggingServiceProvider>()
                    .Error(e.Message, e);
                OccurrenceActionView.Locked = false;
                OccurrenceActionView.UpdateView(occurrence);
            }
        }

        protected async void ShowScheduleTypesPopup()
        {
            await new Submenu()
            {
                Entries =
                {
                    new Submenu.SubmenuItem()
                    {
                        Title = Resolver.Resolve<Localization>().SchedulePage.MyScheduleTitle, 
                        Command = new DetailNavigationCommand<MySchedulePage>()
                    },
                    new Submenu.SubmenuItem()
                    {
                        Title = Resolver.Resolve<Localization>().SchedulePage.ClubScheduleTitle, 
                        Command = new DetailNavigationCommand<ClubSchedulePage>()
                    }
                }
            }.ShowAsync();
        }

        protected virtual void SwitchScheduleToLinkedClient(Client.Index client)
        {
            Reload();
        }

        protected virtual void SwitchScheduleToServiceCategory()
        {
            // The page title follows the selected service category's member-app name and is null
            // when no category is selected.
            Title = Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current?.NameInMemberApp;
            Reload();
        }

        protected virtual Request PrepareRequestMessageAsync()
        {
	        // till is taken from the week start before since is clamped to today, so a week that
	        // began three days ago requests only its last four days.
	        var since = PeriodView.CurrentDate.Date;
	        var till = since.AddDays(7).Date;

	        if (since.Date < Resolver.Resolve<Clock>().Today.Date)
		        since = Resolver.Resolve<Clock>().Today.Date;

            // Limit carries the paging state; Service, Trainer and ActivityCategory add their
            // filters only when set, and ShowStarred limits the list to starred occurrences.
            var request = new Request()
            {
                Limit = new Request.LimitHash()
                {
                    Count = _itemsCount,
                    Start = _startIndex
                },
                UnifiedFilters = new Request.UnifiedFiltersHash()
                {
                    Since = since,
                    Till = till,
                    ServiceId = Service?.Id,
                    TrainerId = RequestHelper.NullOrArray(Trainer?.Id),
                    ActivityCategoryId = ActivityCategory?.Id,
                    Starred = ShowStarred,
					VisibleOnSchedule = true,
					ServiceCategoryId = RequestHelper.NullOrArray(Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current?.Id)
				},
                ClientId = Resolver.Resolve<IRuntimeSettingsService>().LinkedClients.Current?.Id
            };

            var location = Resolver.Resolve<IRuntimeSettingsService>().Locations.Current;
            // The null location stands for all locations, so it adds no location filter.
            if (location != Resolver.Resolve<IRuntimeSettingsService>().Locations.NullLocation)
            {
                request.UnifiedFilters.LocationId = RequestHelper.NullOrArray(location.Id);
            }
            return request;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            (BottomToolbar as LinkedClientsBottomToolbar)?.UpdateTitleLabelText();
        }

        /// <summary>
        /// Reloads from offset 0 with a page size equal to the items already shown, so after an
        /// action the list comes back at its current length in one request: with 40 rows loaded,
        /// one request asks for 40 from 0.
        /// </summary>
        protected virtual async Task UpdateScheduleOccurrence(Occurrence.Index occurrence, bool cancelled)
        {
            _startIndex = 0;
            _itemsCount = Occurrences.Count;
            _isLoadMore = true;
            Occurrences = new List<Occurrence.Index>();

            await LoadMore();
        }

        protected override async Task LoadPageAsync()
        {
	        // While LoadWithParams is running this does nothing; LoadWithParams calls Reload
	        // itself once it has finished.
	        if (_isReady)
	        {

				// A fresh load always starts at offset 0 with the default page size of 20 and an
				// empty occurrence list.
				_startIndex = 0;
				_itemsCount = 20;
				_isLoadMore = true;

				Occurrences = new List<Occurrence.Index>();
				await LoadMore();
			}
		}

        protected virtual bool ShouldShowNoOccurrencesLabel()
        {
            return false;
        }

        protected async Task UpdateTableViewFromTaskResult()
        {
            try
            {
                // Any request still running is cancelled before the new one starts, so only the
                // latest request's response is used.
                if (_cts == null)
                {
                    _cts = new CancellationTokenSource();
                }
                else
                {
                    _cts.Cancel();
                    _cts = new CancellationTokenSource();
                }
                var request = PrepareRequestMessageAsync();
                var cts = _cts;
                var result = await new OccurrencesController().IndexAsync(request, cts);
                // Another call replaced _cts while this request was running, so this response is
                // stale and is dropped without touching the list.
                if (cts != _cts)
                {
                    return;
                }

                if (result.Occurrences?.Count > 0)
                {
                    NothingToShow = false;
                    // A first page replaces whatever the list held before, so header strings and
                    // rows from an earlier filter do not remain.
                    if (_startIndex == 0)
                    {
                        ItemsCollection.Clear();
                    }

                    Occurrences.AddRange(result.Occurrences);
                    // The next offset is the total loaded so far: after pages of 20 and 20 it is
                    // 40.
                    _startIndex = Occurrences.Count;

                    var itemsToAdd = new List<object>();

                    string headerDay = null;

                    if (Device.RuntimePlatform == "iOS")
                    {
                        // WorkAround: iOS CollectionView on ItemsSource issue  
                        foreach (var item in result.Occurrences)
                        {
                            string dayText = item.OccursAt.ToString(Localization.SchedulePage.HeaderFormat, Localization.Culture);

                            // A header string is added only without a week selector, once per new
                            // day in this batch, and only if an earlier batch has not already
                            // added that same day text.
                            if (WeekSelector == null && headerDay != dayText && !ItemsCollection.Contains(dayText))
                            {
                                itemsToAdd.Add(dayText);
                                headerDay = dayText;
                            }

                            itemsToAdd.Add(new ElementViewModel(item));
                        }

                        // The whole new sequence, old items plus this batch, is given to the list
                        // as a new collection instead of items being added one by one.
                        var items = ItemsCollection.ToList();
                        items.AddRange(itemsToAdd);
                        
                        ItemsSource = new System.Collections.ObjectModel.ObservableCollection<object>(items);
                    }
                    else
                    {
                        // On other platforms items are added straight into the bound collection,
                        // using the same header rules as the iOS branch.
                        foreach (var item in result.Occurrences)
                        {
                            string dayText = item.OccursAt.ToString(Resolver.Resolve<Localization>().SchedulePage.HeaderFormat, Resolver.Resolve<Localization>().Culture);

                            if (WeekSelector == null && headerDay != dayText && !ItemsCollection.Contains(dayText))
                            {
                                ItemsCollection.Add(dayText);
                                headerDay = dayText;
                            }

                            ItemsCollection.Add(new ElementViewModel(item));
                        }
                    }
                }
                else if (result.Occurrences?.Count == 0)
                {
                    // An empty page means the end of the data and stops further LoadMore calls; a
                    // missing list sets _isLoadMore back to true so loading can be tried again.
                    _isLoadMore = false;
                }
                else
                {
                    _isLoadMore = true;
                }

                // With nothing loaded the list is emptied, and the base page shows no text unless
                // a subclass overrides ShouldShowNoOccurrencesLabel.
                if (Occurrences.Count == 0)
                {
                    ItemsCollection.Clear();
                    NothingToShow = ShouldShowNoOccurrencesLabel();
                }

                // The toolbar gets the total count reported by the server, not the number of rows
                // shown.
                BottomToolbar.Update((int)result.Count);
            }
            catch (Exception)
            {
            }

        }

        private void CollectionViewOnRemainingItemsThresholdReached(object sender, EventArgs e)
        {
            // The returned task is not awaited; LoadMore catches its own errors.
            LoadMore();
        }

        protected async Task LoadMore()
        {
            // Skipped when a page is already loading and this is not a first page, or when no more
            // data remains; a first-page load always goes ahead, and UpdateTableViewFromTaskResult
            // cancels any request still in flight.
            if ((IsBusy && _startIndex != 0) || !_isLoadMore)
            {
                return;
            }

            IsBusy = true;
            _loadMoreIndicator.IsVisible = true;
            try
            {
                await UpdateTableViewFromTaskResult();
            }
            catch
            {
                // ignored
            }
            finally
            {
                // Busy state and indicator are always reset, even when the load throws.
                IsBusy = false;
                _loadMoreIndicator.IsVisible = false;
            }
        }

        protected virtual async Task NotEnoughCreditsHandler(Occurrence.Index occurrence, Occurrence.Action action)
        {
            // The occurrence is fetched again to learn its service category, which is then looked
            // up among the categories shown in the member app.
            var result = await new OccurrencesController().ShowAsync(occurrence.Id, null);
            var categoryId = result.Occurrence?.ServiceCategoryId;

            var res = await new ServiceCategoriesController().IndexAsync(new Member.Base.Api.Models.ServiceCategories.Index.Request()
            {
                UnifiedFilters = new Member.Base.Api.Models.ServiceCategories.Index.Request.UnifiedFiltersHash()
                {
                    ShowInMemberApp = true
                }
            });

            ServiceCategory.Index serviceCategory = res.ServiceCategories?.FirstOrDefault(x => x.Id == categoryId);

            if (serviceCategory != null)
            {
                string Message = Localization.OccurrencePage.CantJoinMessage;
                try
                {
                    // The credits error message is read from the localized error table; if that
                    // lookup throws, the generic can't-join text is kept.
                    Message = Localization.BookTimeslotPage.Errors["client_ids"][ErrorIndex.TypeEnum.NotEnoughCredits];
                }
                catch
                {
                    // ignored
                }

                if (await DisplayAlert(Localization.OccurrencePage.CantJoin,
                    Message,
                    Localization.BookTimeslotPage.BuyButton,
                    Localization.OccurrencePage.Ok))
                {
                    // Choosing Buy opens the service packages page with the occurrence's category
                    // set as the current one, so the packages shown belong to that category.
                    new DetailNavigationCommand<ServicePackagesPage>(page =>
                    {
                        Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current = serviceCategory;
                    }).Execute(null);
                }
            }
            else
            {
                await DisplayAlert(Localization.OccurrencePage.CantJoin,
                    Localization.OccurrencePage.CantJoinMessage,
                    Localization.OccurrencePage.Ok);
            }
        }

		public async void LoadWithParams(Dictionary<string, string> parameters)
        {
	        // An empty parameter set changes nothing and does not reload.
	        if (parameters.Count == 0)
		        return;

			_isReady = false;

			parameters.TryGetValue("calendar_first_date", out string date);
			parameters.TryGetValue("location_ids[]", out string location);

			// The service category is cleared first, so it is only set again when the parameters
			// carry one.
			Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current = null;
						
			var locations = Resolver.Resolve<IRuntimeSettingsService>().Locations;
			// The location is matched by comparing its Id as text with the parameter; an unknown
			// or missing id leaves the current location unchanged.
			var loc = locations.All?.FirstOrDefault(x => x.Id.ToString() == location);
			if (loc != null)
				locations.Current = loc;

			if (date != null)
			{
				// The date is read in yyyy-MM-dd form as a calendar date and becomes the selected
				// week's date.
				if (DateTime.TryParseExact(date, "yyyy-MM-dd", Localization.Culture, DateTimeStyles.None, out DateTime dt))
					PeriodView.CurrentDate = dt.Date;
			}

			parameters.TryGetValue("service_category_ids[]", out string category);
			if (!string.IsNullOrEmpty(category))
			{
				// A value that does not parse as a number gives an Id of 0, since TryParse sets
				// its out value to 0 on failure.
				long.TryParse(category, out long categoryId);
				Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current = new ServiceCategory.Index()
				{
					Id = categoryId
				};
			}

			parameters.TryGetValue("trainer_ids[]", out string trainerIds);
			if (!string.IsNullOrEmpty(trainerIds))
			{
				long.TryParse(trainerIds, out long trainerId);
				var req = new Member.Base.Api.Models.Trainers.Index.Request()
				{
					UnifiedFilters = new Member.Base.Api.Models.Trainers.Index.Request.UnifiedFiltersHash()
					{
						LocationIds = locations.Current.Id,
						Disabled = false,
						ServiceCategoryId = RequestHelper.NullOrArray(Resolver.Resolve<IRuntimeSettingsService>().ServiceCategories.Current?.Id)
					}
				};
				// The trainer is looked up among enabled trainers for the current location and
				// category; when the call completes but no trainer has that id, Trainer becomes
				// null.
				var result = await new TrainersController().IndexAsync(req, null);
				if (result.StatusCode == StatusCode.Completed)
					Trainer = result.Trainers?.FirstOrDefault(x => x.Id == trainerId);
			}

			parameters.TryGetValue("service_ids[]", out string serviceId);
			if (!string.IsNullOrEmpty(serviceId))
			{
				long.TryParse(serviceId, out long id);
				// Only the id is set here; the service filter in PrepareRequestMessageAsync uses
				// nothing else from it.
				Service = new Service.Index()
				{
					Id = id
				};
			}

			parameters.TryGetValue("activity_categories_ids[]", out string activityCategoryId);
			if (!string.IsNullOrEmpty(activityCategoryId))
			{
				long.TryParse(activityCategoryId, out long parsedActivityCategoryId);
				var req = new Member.Base.Api.Models.ActivityCategories.Index.Request()
				{
					UnifiedFilters = new Member.Base.Api.Models.ActivityCategories.Index.Request.UnifiedFiltersHash()
					{
					}
				};
				// The activity category list is fetched without filters and searched for the
				// parsed id; no match leaves ActivityCategory null.
				var result = await new ActivityCategoriesController().IndexAsync(req);
				if (result.StatusCode == StatusCode.Completed)
					ActivityCategory = result.ActivityCategories?.FirstOrDefault(x => x.Id == parsedActivityCategoryId);
			}

			// Filters are complete, so page loads are allowed again before the reload below.
			_isReady = true;

			BottomToolbar?.Update();

			Reload();
	    }
	    #endregion Protected Methods

		/// <summary>
		/// Header rows are plain strings and get the text header template; every other item gets
		/// the occurrence cell template.
		/// </summary>
		public class TemplateSelector : DataTemplateSelector
        {
            public DataTemplate OccurrenceTemplate { get; set; }

            public DataTemplate HeaderTemplate { get; set; } = new DataTemplate(typeof(CollectionTextHeader));

            public TemplateSelector(Func<object, View> actionViewForModel, Action<object>actionViewTapped)
            {

                // Each new cell is resolved from the container and given the two callbacks from
                // SetupListView, for building the action view and for a tap.
                OccurrenceTemplate = new DataTemplate(() =>
                {
                    var cell = Resolver.Resolve<CollectionOccurrenceCell>();
                    cell.ActionViewForModel = actionViewForModel;
                    cell.ActionViewTapped = actionViewTapped;
                    return cell;
                });
            }

            protected override DataTemplate OnSelectTemplate(object item,
                BindableObject container)
            {
                if (item is String)
                    return HeaderTemplate;

                return OccurrenceTemplate;
            }
        }
    }
}
