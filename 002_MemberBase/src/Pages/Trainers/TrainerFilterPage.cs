using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Users;
using Member.Base.Api.Models.Trainers.Index;
using Member.Base.Cells;
using Member.Base.Services;
using Xamarin.Forms;

namespace Member.Base.Pages.Trainers
{
    /// <summary>
    /// Picks a trainer to filter by: Callback gets the trainer tapped, or null for all trainers,
    /// and the page closes.
    /// </summary>
    [Provides(typeof(TrainerFilterPage))]
    public class TrainerFilterPage : AsyncBaseListViewPage<TrainerFilterCell>
    {
        public Action<Api.Models.Serialize.Trainer.Index> Callback { get; set; }

        public Button AllButton { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            AllButton = new Button
            {
                ClassId = "All",
                Text = Localization.SchedulePage.AllInst,
                Command = new Command(async () => await Pick(null))
            };
        }

        protected override void SetupListViewHeader()
        {
            ListView.Header = new StackLayout { Children = { SearchBar, AllButton } };
        }

        /// <summary>
        /// The base builds the page on its first update, so the search bar exists only after it.
        /// </summary>
        public override void UpdateView()
        {
            base.UpdateView();
            Title = Localization.TrainersPage.Title;
            SearchBar.Placeholder = Localization.TrainersPage.SearchPlaceholder;
        }

        protected override Task OnItemTapped(object item)
        {
            return Pick(item as Api.Models.Serialize.Trainer.Index);
        }

        /// <summary>
        /// The trainers who work at the current location, by name.
        /// </summary>
        protected override async Task LoadPageAsync()
        {
            var response = await new TrainersController().IndexAsync(new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Fulltext = SearchBar.Text,
                    TrainerActivityLocationIds = Resolver.Resolve<IRuntimeSettingsService>().Locations.Current?.RealId,
                    Disabled = false
                }
            });

            ItemsSource = response.Trainers?.OrderBy(x => x.Name).ToList();
        }

        private async Task Pick(Api.Models.Serialize.Trainer.Index trainer)
        {
            Callback?.Invoke(trainer);
            await Navigation.PopAsync();
        }
    }
}
