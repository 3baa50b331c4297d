/*
 * Shows the client's service packages in a list grouped by assignment day, with the newest
 * packages first, and opens a package's detail page when it is tapped. A toolbar button switches a
 * status filter between active and inactive packages and then reloads. LoadPageAsync reads that
 * filter through PrepareRequest, which always excludes refunded packages.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Utils;
using Brasalia.Core.Api;
using Member.Base.Api.Controllers.Services;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Serialize.ClientServicePackage;
using Member.Base.Cells;
using Member.Base.Commands;
using Member.Base.Headers;
using Member.Base.Headers.GroupingCollections;
using Member.Base.Api.Models.ClientServicePackages.Index;
using static Member.Base.Api.Models.ClientServicePackages.Index.Request;
using static Member.Base.Api.Models.ClientServicePackages.Index.Request.UnifiedFiltersHash;
using Xamarin.Forms;
using Index = Member.Base.Api.Models.Serialize.ClientServicePackage.Index;

namespace Member.Base.Pages.ServicePackage
{
    [Provides(typeof(ClientServicePackagesPage))]
    public class ClientServicePackagesPage : AsyncBaseListViewPage<ClientServicePackageCell>
    {
        /// <summary>
        /// Holds the current filter state, shared by the toolbar toggle and PrepareRequest, and
        /// starts at Active.
        /// </summary>
        private StatusEnum _status = StatusEnum.Active;

        protected override void SetupUI()
        {
            base.SetupUI();
            Title = Localization.ClientServicePackagesPage.Title;
        }

        protected override void SetupControls()
        {
            base.SetupControls();

            ListView.GroupHeaderHeight = 25;
            ListView.HasUnevenRows = true;
            ListView.IsGroupingEnabled = true;
            // The header height is also set to 25 in the template, matching GroupHeaderHeight.
            ListView.GroupHeaderTemplate = new DataTemplate(() => new TextHeader {Height = 25});
        }

        protected override Task OnItemTapped(object item)
        {
            // Only package index models open a detail page. Any other item, such as a group
            // header, is ignored.
            if (item is Index model)
            {
                new PushNavigationCommand<ClientServicePackagePage>(Navigation,
                    page => { page.ModelId = model.Id; }).Execute(null);
            }

            return Task.FromResult(false);
        }

        protected override async Task LoadPageAsync()
        {
            var request = PrepareRequest();
            var response = await new ClientServicePackagesController().IndexAsync(request);
            // On any other status code, ItemsSource is left as it was, so the previous list stays
            // on screen.
            if (response.StatusCode == StatusCode.Completed)
            {
                // Sorting ascending and then reversing puts the newest first. GroupBy keeps that
                // order, so both the days and the packages within each day run newest to oldest,
                // and each package is grouped by its date in club time.
                ItemsSource = response.ClientServicePackages
                    .OrderBy(x => x.AssignedAt)
                    .Reverse()
                    .GroupBy(x =>
                        x.AssignedAt.ToClubTime()
                            .Date)
                    .Select(grouping => new Day<Index>(grouping.Key, grouping));
            }
        }

        /// <summary>
        /// Virtual so a subclass can change the filters. By default it sends the current status
        /// filter and excludes refunded packages.
        /// </summary>
        protected virtual Request PrepareRequest()
        {
            return new Request
            {
                UnifiedFilters = new UnifiedFiltersHash
                {
                    Status = _status,
                    Refunded = false
                }
            };
        }

        protected override void SetupToolbar()
        {
            base.SetupToolbar();

            var activeInactiveFilterButton = new Button
            {
                Text = "✓",
                FontAttributes = FontAttributes.Bold
            };
            NavigableElementHelper.SetStyleClass(activeInactiveFilterButton, "ToolbarLayoutButtonToolbarCircleButton");
            // Toggles between the two statuses and shows "✓" for Active and "×" for Inactive. Any
            // other status leaves both unchanged but still reloads.
            activeInactiveFilterButton.Command = new Command((x) =>
            {
                switch (_status)
                {
                    case StatusEnum.Active:
                        _status = StatusEnum.Inactive;
                        activeInactiveFilterButton.Text = "×";
                        break;
                    case StatusEnum.Inactive:
                        _status = StatusEnum.Active;
                        activeInactiveFilterButton.Text = "✓";
                        break;
                }

                Reload();
            });
            ToolbarElements.Add(activeInactiveFilterButton);
        }
    }
}
