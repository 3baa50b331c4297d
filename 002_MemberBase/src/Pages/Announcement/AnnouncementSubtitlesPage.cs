/*
 * Lists one entry per distinct announcement subtitle within a category, on a starred-aware
 * asynchronous list page. LoadPageAsync builds a request from AnnouncementCategory and ShowStarred
 * and calls the announcements controller. When the response is Completed, it collapses the results
 * to a single announcement per SubTitle. Tapping an entry opens AnnouncementsPage for the same
 * category, with that page's SubTitle set to the tapped entry's subtitle.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Member.Base.Api;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.Serialize.Announcement;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Member.Base.Cells;
using Xamarin.Forms;
using App.Platform.Forms.Pages.Documents;
using App.Platform.Ioc;
using App.Platform.Api;
using App.Platform.Commands.Navigation;
using Index = Member.Base.Api.Models.Serialize.Announcement.Index;

namespace Member.Base.Pages.Announcement
{
    [ProvidesAttribute(typeof(AnnouncementSubtitlesPage))]
    public class AnnouncementSubtitlesPage : AsyncStarredListViewPage<AnnouncementSubtitleCell>
    {
        public Api.Models.Serialize.AnnouncementCategory.Index AnnouncementCategory { get; set; }

        protected override void SetupUI()
        {
            Title = Localization.AnnouncementsPage.Title;

            base.SetupUI();
        }

        protected override Task OnItemTapped(object item)
        {
            // The lambda runs against the new page before navigation, passing the tapped subtitle
            // as a filter alongside the category.
            new NavigationCommand<Api.Models.Serialize.AnnouncementCategory.Index, AnnouncementsPage>(Navigation)
                .WithCustomLambda((page) => page.SubTitle = (item as Index).SubTitle)
                .Execute(AnnouncementCategory);
            // Navigation is started but not awaited, so a completed task is returned at once.
            return Task.FromResult(false);
        }

        protected override async Task LoadPageAsync()
        {
            var request = PrepareRequest();
            var response = await new AnnouncementsController().IndexAsync(request);
            // On any other status, ItemsSource keeps its previous value.
            if (response.StatusCode == Brasalia.Core.Api.StatusCode.Completed)
            {
                // For announcements with subtitles B, A and B, GroupBy keeps the first B and the
                // A, and OrderBy yields A then B.
                ItemsSource = response.Announcements
                    .GroupBy(x => x.SubTitle)
                    .Select(x => x.First())
                    .OrderBy(x => x.SubTitle)
                    .ToList();
            }
        }

        protected virtual Api.Models.Announcements.Index.Request PrepareRequest()
        {
            // Kind is left null, so the request filters only by category and by the starred flag.
            return new Api.Models.Announcements.Index.Request
            {
                UnifiedFilters = new Api.Models.Announcements.Index.Request.UnifiedFiltersHash
                {
                    CategoryIds = (AnnouncementCategory?.Id).NullOrArray(),
                    Starred = ShowStarred,
                    Kind = null
                }
            };
        }
    }
}
