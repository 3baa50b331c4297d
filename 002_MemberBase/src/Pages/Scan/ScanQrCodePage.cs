/*
 * Scans QR codes with the camera and asks the gates API to unlock the simulator whose number the
 * code holds. SetupControls builds a square scanner area that stacks the camera view, a viewfinder
 * image and a hidden result frame. A scan is accepted only if its text is all digits. The first
 * accepted scan stops scanning, hides the viewfinder and sends one unlock request, and
 * HandleResponse then shows the outcome in the result frame. UI changes from the scan and response
 * callbacks are posted to the main thread.
 */
using Member.Base.Api.Models.Gates.Unlock;
using App.Platform.Forms.Pages;
using App.Platform.Ioc;
using App.Platform.Utils;
using Brasalia.Core.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace Member.Base.Pages.Scan
{
	[Provides(typeof(ScanQrCodePage))]
	public class ScanQrCodePage: AsyncContentPage
	{
        private Image ViewfinderOverlay { get; set; }
        private Frame ResultFrame { get; set; }
        private RelativeLayout ScannerLayout { get; set; }
        private ZXingScannerView ScannerView { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            // Only QR codes are decoded. The delays are in milliseconds: 300 before the first
            // frame is analyzed and 200 between analyzed frames.
            MobileBarcodeScanningOptions options = new MobileBarcodeScanningOptions
            {
                TryHarder = true,
                InitialDelayBeforeAnalyzingFrames = 300,
                DelayBetweenContinuousScans = 100,
                DelayBetweenAnalyzingFrames = 200,
                AutoRotate = false,
                PossibleFormats = new List<BarcodeFormat>()
                {
                    BarcodeFormat.QR_CODE
                },
            };

            ScannerView = new ZXingScannerView
            {
                Options = options,
                Margin = 20,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                ScanResultCommand = new Command(() =>
                {
                    Scanned(null);
                }),
                IsEnabled = true,
                IsAnalyzing = true,
                IsScanning = true,
            };

            ScannerView.OnScanResult += Scanned;

            ResultLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 100,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            ResultFrame = new Frame()
            {
                Content = ResultLabel,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(50,100),
                BackgroundColor = Color.White,
                IsVisible = false
            };

            ScannerLayout = new RelativeLayout()
            {
                Margin = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            // X and Y are 0, and both width and height equal the parent's width, so the camera
            // view fills a square. The overlay and the result frame below use the same
            // constraints, and later children are drawn on top of earlier ones.
            ScannerLayout.Children.Add(ScannerView,
                Constraint.RelativeToParent((layout) =>
                {
                    return 0;
                }),
                Constraint.RelativeToParent((layout) =>
                {
                    return 0;
                }),

                Constraint.RelativeToParent((layout) =>
                {
                    return layout.Width;
                }),
                Constraint.RelativeToParent((layout) =>
                {
                    return layout.Width;
                }));

            ViewfinderOverlay = new Image()
            {
                Source = "https://static.thenounproject.com/png/92699-200.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
            };

            ScannerLayout.Children.Add(ViewfinderOverlay,
                Constraint.RelativeToParent((layout) =>
                {
                    return 0;
                }),
                Constraint.RelativeToParent((layout) =>
                {
                    return 0;
                }),
                Constraint.RelativeToParent((layout) =>
                {
                    return layout.Width;
                }),
                Constraint.RelativeToParent((layout) =>
                {
                    return layout.Width;
                }));

            // Added last, so when visible the result frame covers both the camera view and the
            // viewfinder.
            ScannerLayout.Children.Add(ResultFrame,
                Constraint.RelativeToParent((layout) =>
                {
                    return 0;
                }),
                Constraint.RelativeToParent((layout) =>
                {
                    return 0;
                }),
                Constraint.RelativeToParent((layout) =>
                {
                    return layout.Width;
                }),
                Constraint.RelativeToParent((layout) =>
                {
                    return layout.Width;
                }));

            ActivityIndicator = new ActivityIndicator()
            {
                IsVisible = false
            };
        }

		protected override void SetupLayout()
		{
            base.SetupLayout();

            Title = "SCAN QR CODE";

			Content = new StackLayout
			{
                Children =
                {
                    new Label
                    {
                        Margin = new Thickness(20,100,20,0),
                        Text = "Please scan the code on the simulator",
                        HorizontalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = TextAlignment.Center
                    },
                    ScannerLayout
                }
            };
		}

        /// <summary>
        /// A new timer is made on every appearance with a 5000 value, and its callback hides the
        /// result frame. HandleResponse stops it before showing an unlock result.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            FrameTimer = new RepeatingTimer(5000, () =>
            {
                ResultFrame.IsVisible = false;
            });
        }

        private RepeatingTimer FrameTimer { get; set; }

        private Label ResultLabel { get; set; }

        /// <summary>
        /// Set by the first accepted scan. While it is true, further valid scans return without
        /// sending another request.
        /// </summary>
        private bool UnlockRequested { get; set; }

        private void Scanned(Result result)
        {
            // Requires one or more digits and nothing else. For example, "1024" passes, while
            // "A1024" or empty text shows the unsupported-format message. This check runs before
            // the UnlockRequested test, so a non-numeric code still shows the message after an
            // unlock was requested.
            if(!System.Text.RegularExpressions.Regex.IsMatch(ScannerView.Result.Text, @"^\d+$"))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ResultFrame.IsVisible = true;
                    ResultLabel.Text = "QR code has unsupported format";
                });
                return;
            }

            if (UnlockRequested)
            {
                return;
            }
            UnlockRequested = true;

            // Stops further scanning and hides the viewfinder image while the unlock request runs.
            Device.BeginInvokeOnMainThread(() =>
            {
                ScannerView.IsScanning = false;

                ViewfinderOverlay.IsVisible = false;
            });

            // The scanned digits are sent as SystemNo. The continuation passes the response to
            // HandleResponse without blocking the scan callback.
            new Api.Controllers.GatesController().UnlockAsync(new Request() {
                SystemNo = ScannerView.Result.Text
            })
            .ContinueWith(task => HandleResponse(task.Result), TaskContinuationOptions.PreferFairness);
            
        }

        /// <summary>
        /// Shows "Simulator unlocked" only for StatusCode.Completed. Otherwise it shows the contact
        /// message, followed on a new line by "Reason: " and the response text when that text is
        /// not blank. For example, a text of "Offline" adds "Reason: Offline".
        /// </summary>
        private void HandleResponse(Response response)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FrameTimer.Stop();
                ResultFrame.IsVisible = true;
                ResultLabel.Text = response.StatusCode == StatusCode.Completed ? "Simulator unlocked" : "There was a problem unlocking the simulator. Please contact the team." + (!string.IsNullOrWhiteSpace(response.Text) ? Environment.NewLine + "Reason: " + response.Text: string.Empty);
            });
        }
    }
}
