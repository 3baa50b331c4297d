/*
 * Lists tags in a two-column grid with a search bar on top, and opens a trainers list for the
 * tapped tag. LoadPageAsync fetches tags using the filters built by PrepareRequest and stores them
 * in Tags, already trimmed by any search text typed so far. OnPageLoaded then shows Tags.
 * SearchTriggered filters the stored Tags again locally without another request. A tap hands the
 * tag to TrainersPage, which sends its id as a filter.
 */
using Member.Base.Api.Controllers.Tags;
using Member.Base.Api.Models.Serialize.Tag;
using Member.Base.Api.Models.Tags.Index;
using Member.Base.Cells;
using Member.Base.Cells.CollectionCells;
using Member.Base.Pages.Trainers;
using Member.Base.Services;
using Member.Base.Views;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using System;
using App.Platform;
using App.Platform.Ioc;
using Ioc = App.Platform.Ioc;
using App.Platform.Forms.Pages;
using App.Platform.Api;
using Member.Base.Commands;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Index = Member.Base.Api.Models.Serialize.Tag.Index;

namespace Member.Base.Pages.Tags
{
    [Ioc.Provides(typeof(TagsPage))]
    public class TagsPage : AsyncBaseListViewPage<CollectionTagCell>
    {
        protected List<Index> Tags;

        public List<string> DefaultTagIds { get; set; }
        public TagEntityType EntityType { get; set; }
        public string TagCategory { get; set; }
        public Api.Models.Serialize.AnnouncementCategory.Index AnnouncementCategory { get; set; }

        public override bool UseCollectionView => true;

        protected override void SetupControls()
        {
            base.SetupControls();

            // Created empty here so SearchTriggered can read Tags.Count before the first load
            // finishes; with no tags loaded, searching does nothing.
            Tags = new List<Index>();
            CollectionList.ItemsLayout = new GridItemsLayout(2, ItemsLayoutOrientation.Vertical);
        }

        protected override void SetupListViewHeader()
        {
            ContentStackLayout.Children.Insert(0, SearchBar);
        }

        protected virtual Request PrepareRequest()
        {
            // DefaultTagIds goes into the TagCategories filter through RequestHelper.NullOrArray,
            // and the server is asked to sort the results by name.
            return new Request(){
                UnifiedFilters = new Request.UnifiedFiltersHash{
                    EntityType = EntityType,
                    TagCategories = RequestHelper.NullOrArray(DefaultTagIds)
                },
                UnifiedSorting = new Request.UnifiedSortingHash{
                    Name = true
                }
            };
        }

        protected override async Task LoadPageAsync()
        {
            Request request = PrepareRequest();
            
            var tagsResonse = await new TagsController().IndexAsync(request, LoadPageCts);
            // When the response or its tag list is null, Tags keeps its previous value and the
            // page goes on showing it.
            if (tagsResonse?.Tags == null)
                return;

                // Matching is a case-insensitive substring test on Name: the search text "yo"
                // keeps both "Yoga" and "Power Yoga".
                Tags = !String.IsNullOrWhiteSpace(SearchBar.Text)
                    ? tagsResonse.Tags.Where(x => x.Name.Contains(SearchBar.Text, StringComparison.OrdinalIgnoreCase)).ToList()
                    : tagsResonse.Tags;
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            ItemsSource = Tags;

        }

        protected override Task OnItemTapped(object item)
        {
            if (item is Index tag)
            {
                new PushNavigationCommand<Pages.Trainers.TrainersPage>(Navigation, (page) =>
                {
                    // TrainersPage puts the tag's Id into its TagIds filter, so the pushed list
                    // holds only trainers for this tag, titled with the tag name.
                    page.SearchBar.Placeholder = SearchBar.Placeholder;
                    page.Title = tag.Name;
                    page.Tag = tag;
                }).Execute(null);
            }
            return base.OnItemTapped(item);
        }

        protected override void SearchTriggered()
        {
            if (Tags.Count > 0)
            {
                if (String.IsNullOrWhiteSpace(SearchBar.Text))
                {
                    ItemsSource = Tags;
                }
                else
                {
                    // Filters the stored list with the same case-insensitive test as
                    // LoadPageAsync; clearing the text restores the whole stored list.
                    ItemsSource = Tags.Where(x => x.Name.Contains(SearchBar.Text, StringComparison.OrdinalIgnoreCase));
                }
            }
        }
    }
}
