/*
 * Shows one service package in a "progressive" layout: a 16:9 cover image across the top and,
 * beneath it, the inherited title, expiration, price, description and buy controls. It reuses the
 * controls built by the base page's SetupControls and only rearranges and restyles them in
 * SetupLayout. After the base OnPageLoaded queues the label filling, a video view is added over
 * the cover when the loaded package has a video file.
 */
using System.Collections.Generic;
using App.Platform.Forms.Extensions;
using App.Platform.Forms.Controls;
using Xamarin.Forms;
using FFImageLoading.Forms;
using Member.Base.Api.Controllers;
using Member.Base.Api.Models;
using Member.Base.Api.Models.Serialize.ServicePackage;
using App.Platform.Ioc;
using App.Platform.Services.Navigation;
using Member.Base.Commands;
using Member.Base.Services;


namespace Member.Base.Pages.ServicePackage
{
    public class ProgressiveServicePackagePage : ServicePackagePage
    {
        
        public ProgressiveServicePackagePage() { }
        
        protected override void SetupLayout()
        {
            // The handler runs on every Text change, so the text that ShowPackage or ShowTopup
            // assigns later is passed through ToUpperIfConfigured and given the bold style class.
            TitleLabel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == Label.TextProperty.PropertyName) 
                {
                    TitleLabel.Text = UIConfig.ToUpperIfConfigured(TitleLabel.Text);
                    TitleLabel.StyleClass = new List<string>() { "ProgressiveBold" };
                    // ClassId is appended to rather than replaced, so the class set in
                    // SetupControls ("Title") is kept next to "ProgressiveBold".
                    TitleLabel.ClassId += " ProgressiveBold";
                }
            };
            
            // Swapping in the progressive style classes here affects the same LoadingStackLayout
            // that BuyServicePackage toggles, so the loading behaviour is unchanged.
            BuyButtonLayout.StyleClass = new List<string>() { "ProgressiveBottomStackLayout" };
            BuyButtonLayout.ClassId = "ProgressiveBottomLayout";

            // The cover box height is Width / 16 * 9: on a 360-wide page that is 202.5, and the
            // labels stack then starts at y 202.5 with height Height - 202.5 + 1.
            Content = new RelativeLayout()
            {
                Children =
                {
                    new CachedImage()
                    {
                        // The cover image comes from the current club's settings rather than the
                        // package, so it is shown before the package has loaded.
                        Source = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClubSettings.TrainerDefaultCoverWallUrl,
                        Aspect = Aspect.AspectFill,
                    }.AddToRelativeLayout((RelativeLayout parent) => 0, (RelativeLayout parent) => 0, (RelativeLayout parent) => parent.Width, (RelativeLayout parent) => parent.Width / 16 * 9),

                    new StackLayout()
                    {   
                        StyleClass = new List<string>() { "StackLayoutLabelsLayout" },
                        ClassId = "LabelsLayout",
                        Children =
                        {
                            TitleLabel,
                            ExpirationLayout,
                            PriceValueLabel,
                            new ContentView(){StyleClass = new List<string>() { "Separator" }, ClassId = "Separator", StyleId = "Separator"},
                            new ScrollView() { ClassId = "Scroller", Content = DescriptionLabel },
                            BuyButtonLayout,
                        },
                    }.AddToRelativeLayout((RelativeLayout parent) => 0, (RelativeLayout parent) => parent.Width / 16 * 9, (RelativeLayout parent) => parent.Width, (RelativeLayout parent) => (parent.Height - (parent.Width / 16 * 9) + 1)),
                }
            };
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();
            // With no model, no video or no file URL nothing is added and the static cover image
            // stays visible.
            if (Model?.Video?.FileUrl != null)
            {
               // Children are changed on the main thread because the base LoadPageAsync continues
               // with ConfigureAwait(false) and may finish off the UI thread.
               Device.BeginInvokeOnMainThread(() =>
               {
                   // Content is cast back because only the RelativeLayout built in SetupLayout can
                   // host the video; any other content is left untouched.
                   var layout = Content as RelativeLayout;
                   if (layout != null)
                   {
                       // Added after the cover image with the same 16:9 box, so the video view is
                       // drawn on top of it and the package image serves as its thumbnail.
                       layout.Children.Add(new App.Platform.Forms.SmartVideoView()
                       {
                           ThumbnailUrl = Model.ServicePackageImageUrl,
                           Url = Model.Video.FileUrl,
                       }.AddToRelativeLayout((RelativeLayout parent) => 0, (RelativeLayout parent) => 0, (RelativeLayout parent) => parent.Width, (RelativeLayout parent) => parent.Width / 16 * 9));                   
                   }
               });
            }
        }
    }
}
