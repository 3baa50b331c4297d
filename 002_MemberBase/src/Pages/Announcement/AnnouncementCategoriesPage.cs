/*
 * Shows announcement categories as a vertical grid of starrable cells, with a search bar on top
 * and an optional registered footer at the bottom. On each load, OnPageLoading clears the shown
 * items. LoadPageAsync then requests categories using the search text, the intent's club id and
 * the starred toggle. OnPageLoaded passes the result through DoLocalFiltering into ItemsSource.
 * Successful responses are written to the local repository. When a request fails and offline mode
 * is allowed, the cached categories are used instead. Tapping a cell opens
 * AnnouncementCategoryPage for that category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Commands.Navigation;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Services.DatabaseService;
using App.Platform.Utils;
using Brasalia.Core.Api;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.AnnouncementCategories.Index;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Index = Member.Base.Api.Models.Serialize.AnnouncementCategory.Index;
using Member.Base.Api.Models.Serialize.Club;
using Member.Base.Cells.CollectionCells;
using Member.Base.Services;
using App.Platform.Services;
using Xamarin.Forms;

namespace Member.Base.Pages.Announcement
{
    [Provides(typeof(AnnouncementCategoriesPage))]
    public class AnnouncementCategoriesPage : AsyncStarredListViewPageWithIntent<Lookup, CollectionAnnouncementCategoryCell>
    {
        public override bool UseCollectionView => true;
        public List<Index> AnnouncementCategories { get; set; }
        protected StackLayout NoItemsStack { get; set; }
        /// <summary>
        /// Tablets get three columns and every other idiom (phone, desktop and so on) gets two;
        /// SetupControls reads this once to build the grid layout.
        /// </summary>
        public int CellsInRow => Device.Idiom != TargetIdiom.Tablet ? 2 : 3;
        public AbsoluteLayout CollectionView { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            // The grid lays items out left to right and wraps after CellsInRow items, so five
            // categories on a phone fill rows of 2, 2 and 1.
            CollectionList.ItemsLayout = new GridItemsLayout(CellsInRow, ItemsLayoutOrientation.Vertical);
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            // Empty-state view: phones get the short message and every other idiom gets the tablet
            // wording.
            NothingToShowView = new StackLayout()
            {
                StyleClass = new[] { "NoItemsLayout" },
                Children =
                {
                    new Label()
                    {
                        StyleClass = new[] { "NoItemsLayoutCenterItem" },
                        Text = Device.Idiom == TargetIdiom.Phone
                            ? Localization.NoAnnouncementCategories
                            : Localization.NoAnnouncementCategoriesTablet
                    },
                    new Image()
                    {
                        StyleClass = new[] { "NoItemsLayoutImage" },
                    }
                }
            };

            // The footer is appended only when an implementation is registered, so the page works
            // without one.
            if (Resolver.IsRegistered<IEscapeAnnouncementCategoriesPageFooter>())
                ContentStackLayout.Children.Add(Resolver.Resolve<IEscapeAnnouncementCategoriesPageFooter>() as View);
        }

        protected override void OnIntentSet()
        {
            base.OnIntentSet();

            // Without an intent the page uses the generic localized title; a club intent supplies
            // its own title.
            Title = Intent != null ? Intent.Title : Localization.AnnouncementCategoriesPage.Title;
            SearchBar.Placeholder = Localization.AnnouncementCategoriesPage.SearchPlaceholder;
        }

        protected override void OnPageLoading()
        {
            // Clearing the list before the base loading step keeps the previous results from
            // staying visible while the new request runs.
            ItemsSource = null;

            base.OnPageLoading();
        }

        protected override Task OnItemTapped(object item)
        {
            // Navigation is fired without being awaited, and the method returns an already
            // completed task right away.
            new NavigationCommand<Index, AnnouncementCategoryPage>(Navigation, forward: true).Execute(item as Index);
            return Task.FromResult(false);
        }

        protected override void SetupListViewHeader()
        {
            // The search bar is placed at the very top of the content stack instead of in a list
            // header.
            ContentStackLayout.Children.Insert(0, SearchBar);
        }

        protected override async Task LoadPageAsync()
        {
            var repo = Resolver.Resolve<IRepository>();
            var request = PrepareRequest();
            var response = await new AnnouncementCategoriesController().IndexAsync(request);

            // If the status is not Completed and offline mode is off, AnnouncementCategories keeps
            // whatever the previous load left in it.
            if (response.StatusCode == StatusCode.Completed)
            {
                AnnouncementCategories = response.AnnouncementCategories;

                // For an unfiltered load, delete before saving so categories the server no longer
                // returns are not kept for offline use.
                if (request.UnifiedFilters.ClubId == null
                    && string.IsNullOrEmpty(request.UnifiedFilters.Fulltext)
                    && ShowStarred != true)
                    repo.DeleteAll<Index>();
                // Filtered results are saved as well, but without the delete, so they are only
                // added to or updated in the cache.
                repo.SaveAll(AnnouncementCategories);
            }
            else if (Resolver.Resolve<IConfiguration>().AllowOfflineMode)
            {
                // The offline fallback returns every cached category, ignoring the current search
                // text, club and starred filters.
                AnnouncementCategories = repo.GetAll<Index>();
            }
        }
        
        protected override void OnPageLoaded()
        {
            ItemsSource = DoLocalFiltering();

            base.OnPageLoaded();
        }

        /// <summary>
        /// Hook for in-memory filtering; the base version hands back the loaded list unchanged.
        /// </summary>
        protected virtual List<Index> DoLocalFiltering()
        {
            return AnnouncementCategories;
        }

        /// <summary>
        /// ClubId is set only for an intent with a non-negative id: an intent with id 5 sends
        /// ClubId 5, while id -1 or no intent sends null. A null ClubId, together with empty search
        /// text and the starred toggle off, is what lets LoadPageAsync clear the cache first.
        /// Results are sorted by priority, and overall and disabled categories are excluded.
        /// </summary>
        protected virtual Request PrepareRequest()
        {
            return new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Fulltext = SearchBar.Text,
                    ClubId = Intent != null && Intent.Id >= 0 ? Intent.Id : (long?)null,
                    IsOverallCategory = false,
                    Starred = ShowStarred,
                    Disabled = false
                },
                UnifiedSorting = new Request.UnifiedSortingHash
                {
                    Priority = true
                }
            };
        }
    }
}
