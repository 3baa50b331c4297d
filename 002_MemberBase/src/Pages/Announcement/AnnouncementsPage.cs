using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Member.Base.Api;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.Serialize.Announcement;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Member.Base.Cells.CollectionCells;
using Member.Base.Services;
using Member.Base.Views.BottomToolbars;
using Xamarin.Forms;
using Button = Xamarin.Forms.Button;
using App.Platform.Forms.Pages.Documents;
using static Member.Base.Api.Models.Announcements.Index.Request.UnifiedFiltersHash;
using App.Platform.Ioc;
using App.Platform.Api;
using App.Platform.Commands.Navigation;
using XGrid = Xamarin.Forms.Grid;
using Index = Member.Base.Api.Models.Serialize.Announcement.Index;
using Show = Member.Base.Api.Models.Serialize.Announcement.Show;
using IRepository = App.Platform.Services.DatabaseService.IRepository;
using IConfiguration = App.Platform.Services.IConfiguration;

namespace Member.Base.Pages.Announcement
{
    /// <summary>
    /// Announcement list for one category (the intent), filtered on the server by category, current
    /// tags, starred and search text, then locally by subtitle and read state.
    /// </summary>
    [ProvidesAttribute(typeof(AnnouncementsPage))]
    [XamlRef("AnnouncementsPage")]
    public class AnnouncementsPage: AsyncStarredListViewPageWithIntent<Api.Models.Serialize.AnnouncementCategory.Index, CollectionAnnouncementCell>
    {
        /// <summary>
        /// Static, so the setting applies to every instance; the toolbar only gets the base star
        /// button when this is true.
        /// </summary>
        public static bool ShouldShowStarButtonInToolbar = false;
        public static bool ShouldShowReadFilterInToolbar = false;

        protected enum ReadFilterStatusValues
        {
            None,
            All,
            Read,
            Unread
        }
        /// <summary>
        /// Starts at All, so no read filtering happens until the toolbar button is pressed. None is
        /// never assigned here; in DoLocalFiltering it falls to the default branch and acts like
        /// Unread.
        /// </summary>
        protected ReadFilterStatusValues ReadFilterStatus = ReadFilterStatusValues.All;

        public AnnouncementsPage()
        {
        }

        public override bool UseCollectionView => true;
        protected virtual bool HasBottomToolbar => true;
        public long[] DefaultTags { get; set; }
        protected Button ReadUnreadFilterButton { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                CollectionList.ItemsLayout = new GridItemsLayout(3, ItemsLayoutOrientation.Vertical);
            }
            if (HasBottomToolbar)
            {
                // If the bottom bar is progressive, the tags toolbar is replaced by the rollers
                // toolbar; both reload the list when the tag changes.
                BottomToolbar = new TagsBottomToolbar { OnTagChanged = Reload };

                if (UIConfig.IsProgressiveBottomBar)
                {
                    BottomToolbar = new RollersBottomToolbar().WithTags(Reload).Build();
                }
            }
        }

        protected override void OnIntentSet()
        {
            base.OnIntentSet();

            // A title on the intent takes precedence over the localized default.
            Title = Intent?.Title ?? Localization.AnnouncementsPage.Title;
            SearchBar.Placeholder = Localization.AnnouncementsPage.SearchPlaceholder;
        }

        protected override async Task OnItemTapped(object item)
        {
            // Assumes item is an Index; any other type makes model null and the Id access below
            // throws.
            var model = item as Index;

            Api.Controllers.Stats.StatsController.TrackAnnouncementView(model.Id);

            // Videos open the announcement page and record only a view. Other kinds also record a
            // play and open the preview.
            if (model.Kind == Index.KindEnum.Video)
            {
                new NavigationCommand<Index, AnnouncementPage>(Navigation).Execute(model);
                return;
            }

            Api.Controllers.Stats.StatsController.TrackAnnouncementPlay(model.Id);

            Show showModel = null;
            var repo = Resolver.Resolve<IRepository>();
            // A fresh copy from the server is saved for offline use. On any other status the
            // cached copy is used, which may be null if it was never saved.
            var response = await new AnnouncementsController().ShowAsync(model.Id);
            if (response.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
            {
                showModel = response.Announcement;
                repo.Save(showModel);
            }
            else
            {
                showModel = repo.Get<Show>(model.Id);
            }

            var viewModel = new PreviewPageIntent
            {
                Title = showModel?.Name,
                Url = showModel?.Url,
                AllowPDFSharing = Resolver.Resolve<IConfiguration>().AllowPDFSharing,
            };
            // These read the AnnouncementPage flags, not this page's flags of the same name.
            if (AnnouncementPage.ShouldShowStarButtonInToolbar)
            {
                // The lambdas use showModel, so they fail if neither the server nor the cache
                // returned the announcement.
                viewModel.IsStarred = () => showModel.Starred;
                viewModel.ToggleStarred = async () =>
                {
                    showModel.Starred = !showModel.Starred;
                    await new Api.Controllers.Tags.StarsController().StarAnnouncement(showModel.Id, showModel.Starred);
                };
            }
            if (AnnouncementPage.ShouldShowReadFilterInToolbar)
            {
                viewModel.IsOpened = () => showModel.GetOpened();
                viewModel.SetOpened = () => showModel.SetOpened();
            }

            new NavigationCommand<PreviewPageIntent, PreviewPage>(Navigation).Execute(viewModel);
        }

        protected override void SetupListViewHeader()
        {
            // The search bar sits above the list, at index 0 of the content stack.
            ContentStackLayout.Children.Insert(0, SearchBar);
        }

        protected override async Task LoadPageAsync()
        {
            var repo = Resolver.Resolve<IRepository>();

            var request = PrepareRequest();
            var response = await new AnnouncementsController().IndexAsync(request);

            if (response.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
            {
                Announcements = response.Announcements;
                // Only the first tag of the current selection stores the result as its offline
                // cache, with this category as its only category.
                var selectedTag = Resolver.Resolve<IRuntimeSettingsService>().Tags.Current?.All.First();
                if (selectedTag != null)
                {
                    selectedTag.AnnouncementCategories = new List<Api.Models.Serialize.AnnouncementCategory.Index> { Intent };
                    selectedTag.Announcements = Announcements;
                    repo.Save(selectedTag);
                }
            }
            else if (Resolver.Resolve<IConfiguration>().AllowOfflineMode)
            {
                // The offline path assumes a current tag exists and has been cached. If not, tagId
                // is null or tagModel is null and this throws.
                var tagId = Resolver.Resolve<IRuntimeSettingsService>().Tags.Current?.All.First().Id;
                var tagModel = repo.Get<Api.Models.Serialize.Tag.Index>(tagId);
                Announcements = tagModel.Announcements;
                // Reading Count makes a null cached list throw here instead of later.
                _ = Announcements.Count;
            }
        }

        protected virtual Api.Models.Announcements.Index.Request PrepareRequest()
        {
            return new Api.Models.Announcements.Index.Request
            {
                UnifiedFilters = new Api.Models.Announcements.Index.Request.UnifiedFiltersHash
                {
                    CategoryIds = (Intent?.Id).NullOrArray(),
                    TagIds = (Resolver.Resolve<IRuntimeSettingsService>().Tags.Current?.All.Select(x => x.Id)).NullOrArray(),
                    Starred = ShowStarred,
                    Fulltext = SearchBar.Text,
                    Kind = null
                }
            };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            // Filtering happens after the load, so a change of subtitle or read state only needs
            // this pass over Announcements.
            ItemsSource = DoLocalFiltering();
        }

        protected virtual List<Index> DoLocalFiltering()
        {
            return Announcements
                .Where(x => x.SubTitle == SubTitle || SubTitle == null)
                .Where(x =>
                {
                    switch (ReadFilterStatus)
                    {
                        case ReadFilterStatusValues.All: return true;
                        case ReadFilterStatusValues.Read: return x.GetOpened();
                        default: return !x.GetOpened();
                    }
                })
                .OrderBy(x => x.Name)
                .ToList();
        }

        public List<Index> Announcements { get; set; }
        public string SubTitle { get; set; }

        protected override void SetupToolbar()
        {
            if (ShouldShowStarButtonInToolbar)
            {
                base.SetupToolbar();
            }

            if(ShouldShowReadFilterInToolbar)
            {
                ReadUnreadFilterButton = new Button
                {
                    StyleClass = new string[] { "ReadFilterAllButton" },
                    VerticalOptions = LayoutOptions.CenterAndExpand

                };
                ReadUnreadFilterButton.Command = new Command((x) =>
                {
                    // Each press cycles All, then Read, then Unread, then back to All. The style
                    // class changes with the state, and the list reloads.
                    if(ReadFilterStatus == ReadFilterStatusValues.All)
                    {
                        ReadFilterStatus = ReadFilterStatusValues.Read;
                        ReadUnreadFilterButton.StyleClass = new string[] { "ReadFilterReadButton" };
                    }
                    else if (ReadFilterStatus == ReadFilterStatusValues.Read)
                    {
                        ReadFilterStatus = ReadFilterStatusValues.Unread;
                        ReadUnreadFilterButton.StyleClass = new string[] { "ReadFilterUnreadButton" };
                    }
                    else
                    {
                        ReadFilterStatus = ReadFilterStatusValues.All;
                        ReadUnreadFilterButton.StyleClass = new string[] { "ReadFilterAllButton" };
                    }

                    Reload();
                });
                ToolbarElements.Add(ReadUnreadFilterButton);
            }
        }
    }
}
