/*
 * Shows a scannable access QR code for each linked client in a swipeable carousel and keeps it
 * current with a per-minute time-based one-time password. Controls are built in SetupControls and
 * placed in SetupLayout, then OnPageLoaded builds one view model per linked client, each with an
 * initial code, and hands the list to the carousel. While the page is visible, a timer updates a
 * countdown label and regenerates every client's code at the start of each minute. The code text
 * is the client id joined to a TOTP whose key mixes a configured secret with the padded id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Platform.Forms.Controls;
using App.Platform.Forms.Effects;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Services;
using App.Platform.Services.ResourceService;
using App.Platform.Utils;
using FFImageLoading.Transformations;
using Member.Base.Services;
using Member.Base.ViewModels.Views;
using OtpNet;
using PanCardView;
using SkiaSharp;
using Xamarin.Forms;
using ZXing;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode;

namespace Member.Base.Pages.Scan
{
    [Provides(typeof(GenerateQRCodePage))]
    public class GenerateQRCodePage : AsyncContentPage
    {
        /// <summary>
        /// Its item template binds each card's QR image and name to one ItemQrCodeViewModel.
        /// </summary>
        private CardsView _carousel;
        private Label _remainLabel;
        private Label _alignCodeLabel;
        private Label _swipeLabel;

        /// <summary>
        /// Created on every appearance and disposed on disappearance, so the countdown and refresh
        /// run only while the page is on screen.
        /// </summary>
        private MasterTimer _timer;

        /// <summary>
        /// Stays null when there are no linked clients; the timer callback uses a null-conditional
        /// call for that case.
        /// </summary>
        public List<ItemQrCodeViewModel> Clients { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            Title = Localization.GenerateQRCodePage.ClubAccess;

            _carousel = new PanCardView.CarouselView
            {
                IsCyclical = false, 
                ItemTemplate = new DataTemplate(CreateItemTemplate)
            };

            _alignCodeLabel = new Label { Text = Localization.GenerateQRCodePage.AlignYourQrCode };
            NavigableElementHelper.SetStyleClass(_alignCodeLabel, "AlignCodeLabel");
            
            _swipeLabel = new Label{ IsVisible = false, Text = Localization.GenerateQRCodePage.SwipeLeftOrRight };
            NavigableElementHelper.SetStyleClass(_swipeLabel, "SwipeLabel");
            _remainLabel = new Label();
            NavigableElementHelper.SetStyleClass(_remainLabel, "RemainLabel");
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 100 },
                    new RowDefinition { Height = 400 },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            grid.Children.Add(_alignCodeLabel);
            
            grid.Children.Add(_carousel, 0, 1);
            
            grid.Children.Add(_swipeLabel, 0, 2);
            // Both labels share row 2 and overlap; their style classes decide how they are placed
            // within that row.
            grid.Children.Add(_remainLabel, 0, 2);
            
            Content = grid;
        }

        protected override void OnPageLoaded()
        {
            base.OnPageLoaded();

            var linkedClients = Resolver.Resolve<Member.Base.Services.IRuntimeSettingsService>().LinkedClients?.All;

            if (linkedClients == null)
            {
                return;
            }

            // The arrows and the swipe hint are shown only when there is more than one client;
            // with exactly one client they stay hidden.
            var isNotSingle = linkedClients.Count() > 1;

            Clients = linkedClients.Select(x => new ItemQrCodeViewModel
            {
                Id = x.Id, 
                Name = x.Name,
                IsNotSingle = isNotSingle,
                QrCodeString = GenerateQrString(x.Id)
            }).ToList();

            _carousel.ItemsSource = Clients;

            _swipeLabel.IsVisible = isNotSingle;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            SubscribeTimer();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _timer?.Dispose();
        }

        /// <summary>
        /// set timer for generating qr code
        /// </summary>
        private void SubscribeTimer()
        {
            // Disposing any earlier timer first keeps repeated appearances from leaving several
            // timers running.
            _timer?.Dispose();

            _timer = new MasterTimer(t =>
            {
                // DateTime.Second is 0 to 59, so this gives 1 to 60 seconds until the next minute;
                // at 12:00:45 it is 15, and it is 60 only when the second is 0.
                var seconds = (60 - DateTime.Now.Second % 60);

                // The label is a UI element, so the update runs on the main thread; the
                // regeneration for all clients runs there too.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _remainLabel.Text = string.Format(Localization.GenerateQRCodePage.QrCodeWillRefreshPattern, seconds);

                    if (seconds == 60)
                    {
                        // The 60-second TOTP step changes at whole-minute boundaries, so
                        // regenerating at second 0 makes the displayed code follow the new time
                        // step.
                        Clients?.ForEach(x => x.QrCodeString = GenerateQrString(x.Id));
                    }
                });
            }, 0, 1000);
        }

        /// <summary>
        /// creates qr image control
        /// </summary>
        /// <returns>image</returns>
        private View CreateItemTemplate()
        {
            var resourceService = Resolver.Resolve<IResourceDictionaryService>();
            
            var layout = new Grid();
            NavigableElementHelper.SetStyleClass(layout, "ItemViewLayout");

            layout.Effects.Add(new BorderEffect
            {
                BorderColor = resourceService.GetGlobalResource<Color>("ColorsBrasaliaUltraLightGray", default),
                BorderRadius = 10,
                BorderWidth = 2
            });

            var leftArrow = new TintImage();
            NavigableElementHelper.SetStyleClass(leftArrow, "LeftArrow");
            leftArrow.SetBinding(VisualElement.IsVisibleProperty, "IsNotSingle");

            var rightArrow = new TintImage();
            NavigableElementHelper.SetStyleClass(rightArrow, "RightArrow");
            rightArrow.SetBinding(VisualElement.IsVisibleProperty, "IsNotSingle");

            var clientName = new Label();
            NavigableElementHelper.SetStyleClass(clientName, "ClientName");

            // The 400 by 400 encoding size matches the 400-unit carousel row.
            var qrImageControl = new ZXingBarcodeImageView 
            { 
                BarcodeFormat = BarcodeFormat.QR_CODE,
                BarcodeOptions =  new QrCodeEncodingOptions
                {
                    Height = 400,
                    Width = 400,
                    Margin = 0
                },
                BarcodeValue = "Brasalia Limited"
            };
            // The literal value above is only an initial value; this binding replaces it with the
            // item's QrCodeString.
            qrImageControl.SetBinding(ZXingBarcodeImageView.BarcodeValueProperty, nameof(ItemQrCodeViewModel.QrCodeString));

            layout.Children.Add(leftArrow);
            layout.Children.Add(rightArrow);
            layout.Children.Add(clientName);
            layout.Children.Add(qrImageControl, 0, 1);

            clientName.SetBinding(Label.TextProperty, nameof(ItemQrCodeViewModel.Name));

            return layout;
        }

        /// <summary>
        /// gets qr code string
        /// </summary>
        /// <param name="userId">user id</param>
        /// <returns>string</returns>
        private string GenerateQrString(long userId)
        {
            var oneTimePassword = GenerateOtp(userId);

            // For client 42 with OTP 123456 the result is "42-123456".
            return $"{userId}-{oneTimePassword}";
        }

        /// <summary>
        /// generates one-time password to pass it to own access-control
        /// </summary>
        /// <param name="userId">user id</param>
        /// <returns>string</returns>
        private string GenerateOtp(long userId)
        {
            var secret = Resolver.Resolve<IConfiguration>().AccessControlSecureKey;

            // Padding to 10 digits gives a fixed-length input, e.g. 42 becomes "0000000042"; ten
            // ASCII bytes are 80 bits and encode to exactly 16 Base32 characters with no padding.
            var userIdFormat = userId.ToString().PadLeft(10, '0');
            var base32EncodedUserId = Base32Encoding.ToString(System.Text.Encoding.ASCII.GetBytes(userIdFormat));
            // The configured secret and the encoded id are joined as one Base32 string and decoded
            // into the key, so each client gets its own key. The 60-second step and the library's
            // default hash and digit count set the code format.
            var totp = new Totp(Base32Encoding.ToBytes(secret + base32EncodedUserId), 60);

            return totp.ComputeTotp();
        }
    }
}
