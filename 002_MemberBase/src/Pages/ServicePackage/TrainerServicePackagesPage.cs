/*
 * Lists the service packages of one trainer, whose details are set in Trainer before the page
 * loads. Requests are filtered by that trainer's id and the title is personalised with the first
 * name. With the progressive bottom bar, a rollers toolbar replaces the locations button and can
 * carry wallet payment options, as on the general packages page.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models;
using Member.Base.Api.Models.ServicePackages;
using Member.Base.Api.Models.Serialize;
using App.Platform.Ioc;
using App.Platform.Services.Navigation;
using App.Platform.Forms.Controls;
using Member.Base.Services;
using Member.Base.Views;
using Member.Base.Api.Models.Serialize.Club;
using Xamarin.Forms.Xaml;
using Member.Base.Views.BottomToolbars;

namespace Member.Base.Pages.ServicePackage
{
    [Provides(typeof(TrainerServicePackagesPage))]
    public class TrainerServicePackagesPage : BaseServicePackagesPage
    {       
        public Api.Models.Serialize.Trainer.Show Trainer { get; set; }
        
        /// <summary>
        /// The runtime settings are injected because SetupBottomBar reads the club's wallet
        /// settings from them.
        /// </summary>
        public TrainerServicePackagesPage(IRuntimeSettingsService runtimeSettings)
        {
            RuntimeSettings = runtimeSettings;
        }

        protected override void SetupControls()
        {
            base.SetupControls();
            // A locations button is created first and then dropped below when the progressive bar
            // is used instead.
            ToolbarLocationsButton = GetToolbarLocationsButton(true);

            if (UIConfig.IsProgressiveBottomBar)
            {
                    ToolbarLocationsButton = null;
                    // Unlike the general page, no reload callbacks are passed, so location and
                    // linked client changes in this toolbar do not trigger Reload here.
                    BottomToolbar = new RollersBottomToolbar().WithLocations(
                        true, 
                        null, 
                        null, 
                        null, 
                        false).WithLinkedClients(null).Build();               
            }     
        }

        protected override void SetupBottomBar()
        {
            var settings = RuntimeSettings.Session.CurrentClubSettings?.WalletSettings;
            // Same one-time wallet option hookup as the general packages page; it needs a
            // RollersBottomToolbar, so it is skipped when wallet is enabled without the progressive
            // bar.
            if (!IsInitialized && settings?.WalletEnabled == true && BottomToolbar is RollersBottomToolbar rollersToolbar)
            {
                rollersToolbar.WithValues(
                    () => PaymentOptions.ToList(),
                    () => PaymentOption,
                    null,
                    (obj) => OnPaymentOptionChanged(obj));           
            } 
            base.SetupBottomBar();
        }
        
        public override void UpdateView()
        {
            // The base update runs first so that the personalised title set afterwards is not
            // replaced by it.
            base.UpdateView();
            if (Trainer != null)
            {
                // The title is only personalised when a trainer is set; otherwise whatever title
                // the base set is kept.
                Title = string.Format(Localization.ServicePackagesPage.PersonalTitle, Trainer.FirstName);
                MainTitle = Title;
            }
        }

        /// <summary>
        /// Exposes the same filtered request that the page itself uses, so outside code can build
        /// it.
        /// </summary>
        public Api.Models.ServicePackages.Index.Request MakeRequest()
        {
            return PreparePackagesRequest();
        }

        protected override Api.Models.ServicePackages.Index.Request PreparePackagesRequest()
        {
            var request = base.PreparePackagesRequest();
            // Only TrainerId is filtered here, not the payee id that the general packages page
            // also sets.
            request.UnifiedFilters.TrainerId = Trainer?.Id;
            return request;
        }
    }
}
