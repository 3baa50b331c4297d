/*
 * Shows a class's free spots and reports the member's choice twice: the spot's Id through
 * SpotSelectedAction and a true or false result through the task that WaitForResult returns. The
 * caller sets Model, OccursAt, ServiceTitle and SpotSelectedAction before the page loads, because
 * OnPageLoaded reads them once to fill the title, the time and the list. The task completes only
 * once, either from Book or from the page disappearing, whichever comes first.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Utils;
using Xamarin.Forms;
using RoomMap = Member.Base.Api.Models.Serialize.Occurrence.RoomMap;

namespace Member.Base.Pages.Schedule
{
    /// <summary>
    /// Lets the member pick a free spot of the class's room before joining. Book hands the spot to
    /// SpotSelectedAction and gives true; leaving the page without booking gives false.
    /// </summary>
    public class RoomMapPage : AsyncContentPage
    {
        /// <summary>
        /// The first TrySetResult decides the result; any later call leaves it as it is.
        /// </summary>
        private readonly TaskCompletionSource<bool> _taskSource = new TaskCompletionSource<bool>();

        public RoomMap Model { get; set; }

        public DateTime OccursAt { get; set; }

        public string ServiceTitle { get; set; }

        public Action<long> SpotSelectedAction { get; set; }

        public Label TimeLabel { get; set; }

        public ListView SpotsListView { get; set; }

        public Button BookButton { get; set; }

        public Task<bool> WaitForResult() => _taskSource.Task;

        protected override void SetupControls()
        {
            base.SetupControls();

            TimeLabel = new Label { StyleClass = new[] { "TimeLabel" } };

            SpotsListView = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new TextCell();
                    // nameof keeps only the last name, "Name", so each cell binds to the Spot's
                    // Name property.
                    cell.SetBinding(TextCell.TextProperty, nameof(RoomMap.Spot.Name));
                    return cell;
                })
            };

            BookButton = new Button
            {
                StyleClass = new[] { "BookButton" },
                Text = Localization.Book,
                Command = new Command(Book),
            };
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();
            Content = new StackLayout { Children = { TimeLabel, SpotsListView, BookButton } };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            Title = ServiceTitle;
            TimeLabel.Text = OccursAt.ToClubTime().ToString(Localization.OccurrencePage.TimeLabelFormat, Localization.Culture);
            // Taken spots are left out, so whatever is listed can be picked.
            SpotsListView.ItemsSource = Model?.Spots?.Where(spot => spot.Available).ToList();
        }

        protected async void Book()
        {
            // Nothing happens until a free spot is picked.
            if (!(SpotsListView.SelectedItem is RoomMap.Spot spot) || _taskSource.Task.IsCompleted)
                return;

            SpotSelectedAction?.Invoke(spot.Id);
            // Set before PopAsync: popping makes the page disappear, and OnDisappearing then finds
            // the task already done, so its false is ignored.
            _taskSource.TrySetResult(true);
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Gives false only when Book has not completed the task; after a booking this call
            // changes nothing.
            _taskSource.TrySetResult(false);
        }
    }
}
