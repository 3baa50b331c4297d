using System;
using System.Linq;
using System.Threading.Tasks;
using App.Platform;
using App.Platform.Ioc;
using Member.Base.Api.Controllers.Services;
using Member.Base.Commands;
using Member.Base.Pages.Schedule;
using Xamarin.Forms;

namespace Member.Base.Pages.Services
{
    /// <summary>
    /// Shows one service (a class type), found by ModelId: its picture, duration, group size and
    /// description, with a button that opens the timetable filtered to its classes, or for a
    /// one-to-one service the trainers' free time slots.
    /// </summary>
    [Provides(typeof(ServicePage))]
    public class ServicePage : AsyncContentPage
    {
        public long ModelId { get; set; }
        public Api.Models.Serialize.Service.Index Model { get; set; }

        public Image ServiceImage { get; set; }
        public Label TitleLabel { get; set; }
        public Label DurationLabel { get; set; }
        public Label GroupSizeLabel { get; set; }
        public Label DescriptionLabel { get; set; }
        public Button ClassesButton { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            ServiceImage = new Image { ClassId = "ServiceImage", Aspect = Aspect.AspectFill };
            TitleLabel = new Label { ClassId = "Title" };
            DurationLabel = new Label { ClassId = "DurationLabel" };
            GroupSizeLabel = new Label { ClassId = "GroupSizeLabel" };
            DescriptionLabel = new Label { StyleClass = new[] { "ScrollerLabel" }, ClassId = "Description" };

            // Model is read when the button is tapped, so it opens the service loaded last. The
            // button stays hidden until a service has loaded. A one-to-one service (group size 1)
            // has no classes on the timetable: it opens the free time slots of its trainers.
            ClassesButton = new Button
            {
                ClassId = "Classes",
                Text = Localization.Book,
                IsVisible = false,
                Command = new Command(() =>
                {
                    if (Model.GroupSize == 1)
                        new PushNavigationCommand<TimeslotsPage>(Navigation, page => page.Service = new Api.Models.Serialize.Service.Show
                        {
                            Id = Model.Id, ServiceTitle = Model.ServiceTitle, GroupSize = Model.GroupSize,
                            DurationInHours = Model.DurationInHours, DurationInMinutes = Model.DurationInMinutes
                        }).Execute(null);
                    else
                        new PushNavigationCommand<ClubSchedulePage>(Navigation, page => page.Service = Model).Execute(null);
                })
            };
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            Content = new StackLayout
            {
                Children =
                {
                    ServiceImage,
                    new StackLayout
                    {
                        ClassId = "Content",
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            TitleLabel,
                            new StackLayout { ClassId = "ServiceSummary", Children = { DurationLabel, GroupSizeLabel } },
                            new ScrollView { ClassId = "Scroller", Content = DescriptionLabel },
                            ActivityIndicator
                        }
                    },
                    ClassesButton
                }
            };
        }

        protected override void SetupLoadingLayout()
        {
            base.SetupLoadingLayout();
            ActivityIndicator.IsVisible = true;
        }

        /// <summary>
        /// The services list holds every service of the club; the page keeps the one with
        /// ModelId, or none when it is not there.
        /// </summary>
        protected override async Task LoadPageAsync()
        {
            var response = await new ServicesController().IndexAsync(null);
            Model = response.Services?.FirstOrDefault(x => x.Id == ModelId);
        }

        protected override void OnPageLoaded()
        {
            if (Model == null)
            {
                OnPageFailed();
                return;
            }

            base.OnPageLoaded();

            ActivityIndicator.IsVisible = false;
            TitleLabel.Text = Model.ServiceTitle;

            // One minute or less takes the singular unit: 90 minutes gives "90 Mins".
            var minutes = Model.DurationInHours * 60 + Model.DurationInMinutes;
            DurationLabel.Text = $"{minutes} {(minutes <= 1 ? Localization.ServicePage.Min : Localization.ServicePage.Mins)}";
            GroupSizeLabel.Text = string.Format(Localization.OccurrencePage.GroupSizeLabelFormat, Model.GroupSize);
            DescriptionLabel.Text = HtmlUtility.ExpandHtmlEntities(Model.Declaration ?? "");

            ServiceImage.IsVisible = !string.IsNullOrEmpty(Model.ServiceImageUrl);
            ServiceImage.Source = ServiceImage.IsVisible ? ImageSource.FromUri(new Uri(Model.ServiceImageUrl)) : null;

            ClassesButton.IsVisible = true;
        }
    }
}
