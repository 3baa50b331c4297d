/*
 * Lists the locations held by the runtime settings service, with the confirmation text above them,
 * and loads those locations only when none are held yet. Accept replaces the base behaviour:
 * instead of confirming with the confirmation's own type and id, it confirms type Club with the id
 * of the location selected in the list.
 */
using System.Threading.Tasks;
using App.Platform;
using App.Platform.Ioc;
using Member.Base.Services;
using Xamarin.Forms;
using Location = Brasalia.Core.Api.Models.Serialize.Location.Index;
using TypeEnum = Member.Base.Api.Models.Confirmations.Confirm.Request.ConfirmationHash.TypeEnum;

namespace Member.Base.Pages.Commitment
{
    /// <summary>
    /// Home location: the member picks a club from the club's locations; accepting confirms the
    /// club with the picked id.
    /// </summary>
    [Provides(typeof(SelectHomeClubCommitmentPage))]
    public class SelectHomeClubCommitmentPage : BaseCommitmentPage
    {
        public Label TextLabel { get; set; }

        public ListView LocationsListView { get; set; }

        protected override View SetupBodyLayout()
        {
            TextLabel = new Label { StyleClass = new[] { "TextLabel" } };

            LocationsListView = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var cell = new TextCell();
                    // Each row shows the location's Name; using nameof keeps the binding path in
                    // step with the property.
                    cell.SetBinding(TextCell.TextProperty, nameof(Location.Name));
                    return cell;
                })
            };

            return new StackLayout { Children = { TextLabel, LocationsListView } };
        }

        protected override async Task LoadPageAsync()
        {
            var locations = Resolver.Resolve<IRuntimeSettingsService>().Locations;
            // Locations that are already loaded are reused without calling Initialize again.
            if (locations.All == null)
                await locations.Initialize();

            LocationsListView.ItemsSource = locations.All;
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            TextLabel.Text = HtmlUtility.ExpandHtmlEntities(Confirmation?.Text);
        }

        protected override async Task<bool> OnAcceptAsync()
        {
            // Nothing happens until a club is picked.
            if (!(LocationsListView.SelectedItem is Location location))
                return false;

            // ConfirmAsync shows an error and returns false when the server refuses, so the page
            // stays open and another location can be picked.
            return await ConfirmAsync(TypeEnum.Club, location.Id);
        }
    }
}
