using System.Threading.Tasks;
using App.Platform.Commands.Navigation;
using App.Platform.Ioc;
using Member.Base.Api.Models.Serialize.Club;
using Member.Base.Cells;
using Member.Base.Pages.Announcement;
using Member.Base.Services;

namespace Member.Base.Pages.Club
{
    /// <summary>
    /// The clubs that provide content to this one, by name; tapping one opens its media
    /// categories.
    /// </summary>
    [Provides(typeof(ContentProvidersPage))]
    public class ContentProvidersPage : AsyncBaseListViewPage<ArrowCell>
    {
        protected override void SetupControls()
        {
            // The cells show only the provider's title.
            ListCellBindings = new[] { "Title" };

            base.SetupControls();
        }

        /// <summary>
        /// Fetches the providers again, so the list and the app's settings stay current.
        /// </summary>
        protected override async Task LoadPageAsync()
        {
            var contentProviders = Resolver.Resolve<IRuntimeSettingsService>().ContentProviders;
            await contentProviders.Initialize();

            ItemsSource = contentProviders.All;
        }

        protected override Task OnItemTapped(object item)
        {
            new NavigationCommand<Lookup, AnnouncementCategoriesPage>(Navigation).Execute(item as Lookup);
            return Task.FromResult(false);
        }
    }
}
