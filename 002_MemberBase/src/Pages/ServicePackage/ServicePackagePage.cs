/*
 * Shows either a service package or a topup product and lets the member buy it. Exactly one model
 * drives the page: ModelId leads LoadPageAsync to fetch Model, while a preset TopupModel skips
 * loading entirely. SetupControls creates the labels and buy button, SetupLayout arranges them,
 * and OnPageLoaded fills them from whichever model is present. Buying goes through PurchaseHelper,
 * whose success callback pops the navigation stack back to the page the purchase started from.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Member.Base;
using Member.Base.Api;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models;
using Member.Base.Api.Models.ServicePackages;
using Member.Base.Api.Models.Serialize;
using App.Platform;
using App.Platform.Ioc;
using App.Platform.Services.Navigation;
using Member.Base.Services;
using Member.Base.Views;
using App.Platform.Forms.Controls;
using Member.Base.Api.Models.Serialize.Order;
using Member.Base.Pages.Schedule;
using Member.Base.Pages.Trainers;

namespace Member.Base.Pages.ServicePackage
{
    [Provides(typeof(ServicePackagePage))]
    public class ServicePackagePage: AsyncContentPage
    {
        /// <summary>
        /// Lets OnAppearing tell the first appearance apart from later ones.
        /// </summary>
        private bool _isInited = false;
        /// <summary>
        /// Identifies the package that LoadPageAsync fetches; it is ignored when TopupModel is set.
        /// </summary>
        public long ModelId { get; set; }
        public bool Subscribable { get; set; }
        public Api.Models.PaymentProvider MainPaymentProvider { get; set; }
        public Member.Base.Api.Models.Serialize.ServicePackage.Index Index { get; set; }
        /// <summary>
        /// Holds the loaded package; when it is set, it takes precedence over TopupModel in both
        /// display and purchase.
        /// </summary>
        public Member.Base.Api.Models.Serialize.ServicePackage.Show Model { get; set; }
        /// <summary>
        /// Set by the caller before display; while it is non-null, LoadPageAsync never fetches a
        /// package.
        /// </summary>
        public Member.Base.Api.Models.Serialize.TopupProduct.Index TopupModel { get; set; }
        public Label TitleLabel { get; set; }
        public Label DescriptionLabel { get; set; }
        public Label ExpirationLabel { get; set; }
        public StackLayout ExpirationLayout { get; set; }
        public Label PriceValueLabel { get; set; }
        public Label PriceTitleLabel { get; set; }
        public Button BuyButton { get; set; }
        public LoadingStackLayout BuyButtonLayout { get; set; }

        /// <summary>
        /// Controls are created here rather than in SetupLayout so that derived pages can place the
        /// same instances in their own layouts.
        /// </summary>
        protected override void SetupControls()
        {
            base.SetupControls();
            
            TitleLabel = new Label() { ClassId = "Title" };
            DescriptionLabel = new Label() { StyleClass = new[] { "ScrollerLabel" }, ClassId = "Description" };
            ExpirationLabel = new Label() { ClassId = "Expiration" };
            PriceTitleLabel = new Label() { ClassId = "PriceTitle" };
            PriceValueLabel = new Label() { ClassId = "PriceValue" };
            // The command wraps the async purchase; the default text is replaced by the subscribe
            // title in ShowPackage for subscribable packages.
            BuyButton = new Button()
            {
                StyleClass = new[] { "ProgressiveBottomLayoutButton" },
                ClassId = "Buy",
                Text = Localization.ServicePackagePage.BuyButtonTitle,
                Command = new Command(async () => { await BuyServicePackage(); }),
            };
            BuyButtonLayout = new LoadingStackLayout() { ClassId = "Buy" };
            BuyButtonLayout.Children.Add(BuyButton);
            // BottomToolbar is inherited and is placed last in the layout below the content.
            BottomToolbar = new LinkedClientsBottomToolbar();
            
            ExpirationLayout = new StackLayout()
            {
                ClassId = "Expiration"
            };
            ExpirationLayout.Children.Add(ExpirationLabel);
        }
        
        protected async Task BuyServicePackage()
        {
            // With neither model loaded there is nothing to buy, so the loading indicator is never
            // switched on.
            if (Model == null  && TopupModel == null)
                return;

            var navigation = Resolver.Resolve<INavigationService>();
            // The loading flag is raised before the purchase starts and lowered only after the
            // awaited purchase call returns.
            BuyButtonLayout.IsLoading = true;
            var helper = Resolver.Resolve<PurchaseHelper>();
            // The helper is resolved for each purchase and given this page's payment provider
            // before either purchase path runs.
            helper.MainPaymentProvider = MainPaymentProvider;
            
            if (Model != null)
            {
                // A successful package purchase returns to the nearest booking, trainer booking,
                // occurrence or schedule page on the stack.
                helper.SuccessCallback = new Action<Purchased>(async order => {
                    await navigation.PopTo(page =>
                        page is BookTimeslotPage ||
                        page is BookingTrainerPage ||
                        page is OccurrencePage ||
                        page is ClubSchedulePage
                    );
                });
                await helper.PurchaseServicePackageProduct(Model);
            }
            else if (TopupModel != null)
            {
                // A successful topup purchase returns to the nearest packages list page instead.
                helper.SuccessCallback = new Action<Purchased>(async order => {
                    await navigation.PopTo(page =>
                        page is BaseServicePackagesPage
                    );
                });
                // Topups are always bought with a quantity of 1.
                await helper.PurchaseTopupProduct(TopupModel, 1);
            }
            
            BuyButtonLayout.IsLoading = false;
        }

        protected override void SetupLayout()
        {
            // Content is assigned on the main thread; the ActivityIndicator sits between the
            // description and expiration and is hidden in OnPageLoaded.
            Device.BeginInvokeOnMainThread(() =>
            {
                Content = new StackLayout()
                {
                    Children =
                    {
                        new StackLayout()
                        {
                            ClassId = "Content",
                            Children =
                            {
                                TitleLabel,
                                new ScrollView
                                {
                                    Content = new StackLayout
                                    {
                                        ClassId = "Description",
                                        Children = {DescriptionLabel},
                                    },
                                },
                                ActivityIndicator,
                                ExpirationLayout,
                                new StackLayout()
                                {
                                    ClassId = "Price",
                                    Children =
                                    {
                                        PriceTitleLabel,
                                        PriceValueLabel
                                    }
                                },
                                BuyButtonLayout
                            }
                        },
                        BottomToolbar
                    }
                };
            });
        }

        protected override async Task LoadPageAsync()
        {
            if (TopupModel == null)
            {
                // ConfigureAwait(false) lets the continuation run off the UI thread, which is why
                // OnPageLoaded marshals all control updates.
                var response = await new Api.Controllers.Services.ServicePackagesController()
                    .ShowAsync(ModelId).ConfigureAwait(false);
                Model = response.ServicePackage;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing(); 
            // The first appearance does not call LoadPageAsync here; each later return to the page
            // fetches the package again so it shows current data.
            if (_isInited)
                await LoadPageAsync();
            _isInited = true;
        }

        protected override void OnPageLoaded()
        {
            // Updates run on the main thread; when neither model is set only the activity
            // indicator is hidden and the labels stay empty.
            Device.BeginInvokeOnMainThread(() => {
                ActivityIndicator.IsVisible = false;
                
                if (Model != null)
                    ShowPackage();
                else if (TopupModel != null)
                    ShowTopup();
            });
        }

        private void ShowPackage()
        {
            // Subscribable packages get the subscribe title; otherwise the button keeps the buy
            // text from SetupControls.
            if(Model.Subscribable)
                BuyButton.Text = Localization.ServicePackagePage.SubscribeButtonTitle;
            TitleLabel.Text = Model.Name;
            // A null description becomes an empty string before HTML entities are expanded.
            DescriptionLabel.Text = App.Platform.HtmlUtility.ExpandHtmlEntities(Model.Description ?? "");
            if (Model.Expirable)
            {
                ExpirationLayout.IsVisible = true;
                
                string suffix = "";
                // Period types other than month, week and day leave the suffix empty; for
                // ExpiresIn 3 with Month the label reads "<title>: 3 <months suffix>".
                switch (Model.ExpiresPeriodType)
                {
                    case Api.Models.Serialize.ServicePackage.Show.ExpiresPeriodTypeEnum.Month:
                        suffix = Localization.ServicePackagePage.ExpirationMonthsSuffix;
                        break;
                    case Api.Models.Serialize.ServicePackage.Show.ExpiresPeriodTypeEnum.Week:
                        suffix = Localization.ServicePackagePage.ExpirationWeeksSuffix;
                        break;
                    case Api.Models.Serialize.ServicePackage.Show.ExpiresPeriodTypeEnum.Day:
                        suffix = Localization.ServicePackagePage.ExpirationDaysSuffix;
                        break;
                }
                ExpirationLabel.Text = Localization.ServicePackagePage.ExpirationLabelTitle + ": " + Model.ExpiresIn + " " + suffix;
            }
            else
                ExpirationLayout.IsVisible = false;
            PriceTitleLabel.Text = Localization.ServicePackagePage.PriceLabelTitle;
            // A custom price wins over the regular price; if both are null the label text becomes
            // null.
            PriceValueLabel.Text = Model.CustomPrice != null 
                ? Model.CustomPrice.PrettyPrice
                : Model.Price?.PrettyPrice;
        }
        
        private void ShowTopup()
        {
            // Topups have no description or expiration, so only the title and price are filled.
            TitleLabel.Text = TopupModel.Name;
            ExpirationLayout.IsVisible = false;
            PriceTitleLabel.Text = Localization.ServicePackagePage.PriceLabelTitle;
            PriceValueLabel.Text =  TopupModel.Price.PrettyPrice;
        }
    }
}
