/*
 * Lists service packages for the club, optionally narrowed to one trainer picked through
 * TrainerFilterPage. The chosen trainer is kept in Trainer, shown in the toolbar button and
 * applied to both trainer filters of every packages request. With the progressive bottom bar, a
 * RollersBottomToolbar replaces the toolbar buttons and can carry wallet payment options.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using App.Platform;
using App.Platform.Forms.Controls;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Serialize;
using Member.Base.Services;
using Member.Base.Views;
using Member.Base.Api.Models.Serialize.Club;
using Member.Base.Api.Models.ServicePackages;
using App.Platform.Ioc;
using App.Platform.Services.Navigation;
using Member.Base.Commands;
using Member.Base.Pages.Trainers;
using Member.Base.Views.BottomToolbars;

namespace Member.Base.Pages.ServicePackage
{
    [Provides(typeof(ServicePackagesPage))]
    public class ServicePackagesPage : BaseServicePackagesPage
    {        
		public Api.Models.Serialize.Trainer.Index Trainer { get; set; }
        public Button ToolbarTrainersButton { get; set; }

		/// <summary>
		/// The runtime settings are injected because SetupBottomBar reads the club's wallet
		/// settings from them.
		/// </summary>
		public ServicePackagesPage(IRuntimeSettingsService runtimeSettings)
        {
            RuntimeSettings = runtimeSettings;
        }
        
        protected override void SetupControls()
        {
            base.SetupControls();

            // With the progressive bar, trainers and locations are picked through the rollers
            // toolbar, so the separate toolbar buttons are cleared and SetupToolbar and UpdateView
            // skip them.
            if (UIConfig.IsProgressiveBottomBar)
            {
                ToolbarLocationsButton = null; 
                ToolbarTrainersButton = null; 
                // Changing location or linked client triggers Reload, while the trainer roller
                // reads the current choice through the () => Trainer getter.
                BottomToolbar = new RollersBottomToolbar().WithLocations(
                    false, 
                    () => Reload(), 
                    null, 
                    null, 
                    false).WithTrainers(new PushNavigationCommand<TrainerFilterPage>(Navigation, (page) => {
                        // Picking a trainer only stores it; the list is filtered by it on the next
                        // request built by PreparePackagesRequest.
                        page.Callback = (trainer) => {
                           Trainer = trainer;
                        };
                }), () => Trainer).WithLinkedClients(() => Reload()).Build();   
            }    
        }

        protected override void SetupBottomBar()
        {
            var settings = RuntimeSettings.Session.CurrentClubSettings?.WalletSettings;
            // Wallet payment options are attached once, before initialization, and only when the
            // club enables the wallet and the progressive bottom toolbar was built.
            if (!IsInitialized && settings?.WalletEnabled == true && BottomToolbar is RollersBottomToolbar rollersToolbar)
            {
                rollersToolbar.WithValues(
                        () => PaymentOptions.ToList(),
                        () => PaymentOption,
                        null,
                        (obj) => OnPaymentOptionChanged(obj));           
            }
            // The base setup runs after the wallet values are attached, so it sees the completed
            // toolbar.
            base.SetupBottomBar();
        }

        protected override void SetupToolbar()
        {
            // The trainer button is added before the base toolbar elements, and only when the
            // progressive bar did not clear it.
            if (ToolbarTrainersButton != null)
                ToolbarElements.Add(ToolbarTrainersButton);
            
            base.SetupToolbar();
        }

        public override void UpdateView()
        {
            if (ToolbarTrainersButton != null)
            {
                // Shows the chosen trainer's initials, or the "all" text when no trainer is
                // chosen.
                ToolbarTrainersButton.Text = Trainer?.Initials ?? Localization.AllText;
            }
            base.UpdateView();
        }

        protected override Api.Models.ServicePackages.Index.Request PreparePackagesRequest()
        {
            var request = base.PreparePackagesRequest();
            // The trainer id is set both as payee and as trainer; with no trainer both are null.
            request.UnifiedFilters.TrainerAsPayeeId = Trainer?.Id;
            request.UnifiedFilters.TrainerId = Trainer?.Id;
            return request;
        }
    }
}
