using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc;
using App.Platform.Utils;
using Member.Base.Api.Controllers.Schedule;
using Member.Base.Services;
using Xamarin.Forms;
using Request = Member.Base.Api.Models.Occurrences.Index.Request;

namespace Member.Base.Views
{
    /// <summary>
    /// The member's next booked class on the home page: a title, then the class's name, time and
    /// place, or the nothing-to-show text when none lies ahead.
    /// </summary>
    [Provides(typeof(HomePageOccurrenceView))]
    public class HomePageOccurrenceView : StackLayout
    {
        protected Page Page { get; private set; }

        public Label TitleLabel { get; } = new Label { ClassId = "Title" };

        public Label ServiceTitleLabel { get; } = new Label { ClassId = "ServiceTitle" };

        public Label TimeLabel { get; } = new Label { ClassId = "Time" };

        public Label PlaceLabel { get; } = new Label { ClassId = "Place" };

        public Api.Models.Serialize.Occurrence.Index Occurrence { get; private set; }

        public void SetupView(Page page, string title)
        {
            Page = page;
            TitleLabel.Text = title;

            Children.Clear();
            Children.Add(TitleLabel);
            Children.Add(ServiceTitleLabel);
            Children.Add(TimeLabel);
            Children.Add(PlaceLabel);
        }

        /// <summary>
        /// Asks for the first class from now on that the signed-in member is booked on or waiting
        /// for; a failed request leaves the view as it was.
        /// </summary>
        public async Task LoadNextOccurrence()
        {
            var request = new Request
            {
                UnifiedFilters = new Request.UnifiedFiltersHash
                {
                    Since = Resolver.Resolve<Clock>().Now,
                    ClientId = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentUser?.Id
                },
                Limit = new Request.LimitHash { Start = 0, Count = 1 }
            };

            var response = await new OccurrencesController().IndexAsync(request);
            if (!response.IsSuccessStatusCode)
                return;

            var localization = Resolver.Resolve<Localization>();
            Occurrence = response.Occurrences?.FirstOrDefault();

            ServiceTitleLabel.Text = Occurrence?.ServiceTitle ?? localization.HomePage.NothingToShow;
            TimeLabel.Text = Occurrence?.OccursAt.ToClubTime().ToString(localization.OccurrencePage.TimeLabelFormat, localization.Culture);
            PlaceLabel.Text = Occurrence?.Place;
            TimeLabel.IsVisible = PlaceLabel.IsVisible = Occurrence != null;
        }
    }
}
