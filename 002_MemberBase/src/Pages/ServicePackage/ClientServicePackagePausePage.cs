/*
 * Lets the user pick a start date and a length in weeks for pausing a client service package,
 * using the Show model passed in as the intent. SetupControls must create the two pickers before
 * OnIntentSet fills them and before SetupLayout places them on the page. Tapping the bottom bar
 * writes the chosen period back into the same intent object, runs OnPeriodChosen and leaves the
 * page, so the caller sees the change through its own reference.
 */
using System;
using System.Linq;
using App.Platform.Forms.Controls.PickerView;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Utils;
using Member.Base.Api.Models.Serialize.ClientServicePackage;
using Xamarin.Forms;
using EmbeddedPicker = App.Platform.Forms.Controls.PickerView.EmbeddedPicker;

namespace Member.Base.Pages.ServicePackage
{
    [Provides(typeof(ClientServicePackagePausePage))]
    public class ClientServicePackagePausePage
        : AsyncContentPageWithIntent<Member.Base.Api.Models.Serialize.ClientServicePackage.Show>
    {
        /// <summary>
        /// Runs after PauseStartOn and PauseEndOn have been written to the intent and before the
        /// page is popped, so a handler can read the new dates.
        /// </summary>
        public Action OnPeriodChosen { get; set; }

        protected override void SetupControls()
        {
            base.SetupControls();

            StartDatePicker = new EmbeddedPicker
            {
                FontSize = 24
            };

            LengthInWeeksPicker = new EmbeddedPicker
            {
                FontSize = 24
            };
        }

        public EmbeddedPicker StartDatePicker { get; set; }
        public EmbeddedPicker LengthInWeeksPicker  { get; set; }

        protected override void OnIntentSet()
        {
            base.OnIntentSet();
            // Each entry is the date at the same index in PossiblePauseDates, shown in the long
            // date format, so a picker index maps straight back to a date.
            StartDatePicker.ItemsSource = Intent.PossiblePauseDates.Select(x => x.ToString("D"));
            if (Intent.PauseStartOn.HasValue && Intent.PauseEndOn.HasValue)
            {
                // If the stored start date is not in PossiblePauseDates, IndexOf returns -1 and no
                // date is selected.
                StartDatePicker.SelectedIndex = Intent.PossiblePauseDates.IndexOf(Intent.PauseStartOn.Value);
                // Converts the stored pause span back to a picker index: 14 days gives 14 / 7 - 1
                // = 1, which is the "2 weeks" entry, since the list starts at 1.
                LengthInWeeksPicker.SelectedIndex = Math.Abs((int)(Intent.PauseEndOn.Value - Intent.PauseStartOn.Value).TotalDays)/7 - 1;
            }

            int maximumAvailableWeeks = 0;
            if (Intent.ServicePackage.PauseAllowanceLimit != null)
            {
                // A null difference becomes 0, and overuse is clamped to 0. For example, a limit
                // of 6 with 2 used gives 4, so the picker offers 1 to 4 weeks.
                maximumAvailableWeeks = Math.Max((int)(Intent.ServicePackage.PauseAllowanceLimit - Intent.PauseAllowanceUsed ?? 0), 0);
            }
            else if (Intent.ServicePackage.PauseAllowanceType == Member.Base.Api.Models.Serialize.ServicePackage.PauseAllowanceType.Endless)
            {
                maximumAvailableWeeks = 1000;
            }
            // With no weeks available, the length picker gets no items, so nothing can be selected
            // and the update tap does nothing.
            if (maximumAvailableWeeks > 0)
            {
                LengthInWeeksPicker.ItemsSource = Enumerable.Range(1, maximumAvailableWeeks).ToList();
            }
            
        }

        protected override void SetupLayout()
        {
            base.SetupLayout();
            // The 15 padding is undone by the bar's -15 margin, so the bottom bar reaches the page
            // edges.
            this.Content = new StackLayout
            {
                Padding = 15,
                Children =
                {
                    new Label
                    {
                        Text = "Starts:"
                    },
                    StartDatePicker,
                    
                    new Label
                    {
                        Text = "Length (weeks):"
                    },
                    LengthInWeeksPicker,
                    new StackLayout
                    {
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        BackgroundColor = Color.FromHex("9D9D9D"),
                        HorizontalOptions = LayoutOptions.Fill,
                        HeightRequest = 80,
                        Margin = -15,
                        Children =
                        {
                            new Button
                            {
                                Text = "UPDATE",
                                FontSize = 15,
                                FontAttributes = FontAttributes.Bold,
                                BackgroundColor = Color.Transparent,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                TextColor = Color.White,
                                InputTransparent = true
                            }
                        },
                        GestureRecognizers =
                        {
                            new TapGestureRecognizer
                            {
                                // The tap is handled by the bar's gesture recognizer. The button
                                // is input-transparent, so taps on its text reach the bar as well.
                                Command = new Command(() =>
                                {
                                    // Nothing is saved unless both a start date and a length are
                                    // selected.
                                    if (StartDatePicker.SelectedIndex < 0 || LengthInWeeksPicker.SelectedIndex < 0)
                                        return;
                                    var tappedDate = Intent.PossiblePauseDates[StartDatePicker.SelectedIndex];
                                    Intent.PauseStartOn = tappedDate;
                                    // Index n stands for n + 1 weeks, so index 2 sets the end 21
                                    // days after the start.
                                    Intent.PauseEndOn = tappedDate.AddDays((LengthInWeeksPicker.SelectedIndex + 1) * 7);
                                    OnPeriodChosen?.Invoke();
                                    Navigation.PopAsync();
                                })
                            }
                        }
                    },
                }
            };
        }
    }
}
