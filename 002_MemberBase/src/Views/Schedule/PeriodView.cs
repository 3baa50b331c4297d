/*
 * A horizontal week navigator with previous, next and today buttons around a label that shows the
 * current week's date. Each change of CurrentDate refreshes the label and decides whether going
 * back is allowed. Only the previous and next buttons raise CurrentWeekChanged, and only the today
 * button raises TodayClicked, so setting CurrentDate in code notifies no one.
 */
using System;
using App.Platform.Extensions;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Utils;
using Xamarin.Forms;

namespace Member.Base.Views.Schedule
{
    [Provides(typeof(PeriodView))]
    public class PeriodView : StackLayout
    {
        /// <summary>
        /// Static, so every PeriodView shares it, and it must be set before construction to affect
        /// the first date.
        /// </summary>
        public static DayOfWeek FirstDayOfWeek { get; set; } = DayOfWeek.Monday;

        protected Button PreviousButton;
        protected Button NextButton;
        protected Label DateLabel;
        protected Button _todayButton; 

        private DateTime _currentDate;
        public DateTime CurrentDate
        {
            get => _currentDate;
            set
            {
                _currentDate = value;
                UpdateView();
            }
        }

        public event Action<PeriodView, DateTime> CurrentWeekChanged = (b, c) => { };
        public event Action<PeriodView> TodayClicked = (b) => { };

        /// <summary>
        /// SetupControls and UpdateView are virtual and run from here, so a subclass override runs
        /// before the subclass constructor body. CurrentDate is assigned last, once every child
        /// exists.
        /// </summary>
        public PeriodView()
        {
            PreviousButton = new Button { CommandParameter = -1, StyleClass = new[] { App.Platform.Forms.Consts.CssClasses.StackLayoutPeriodViewButtonPreviousPeriod }, StyleId = "PreviousPeriod" };
            NextButton = new Button { CommandParameter = 1, StyleClass = new[] { App.Platform.Forms.Consts.CssClasses.StackLayoutPeriodViewButtonNextPeriod }, StyleId = "NextPeriod" };

            DateLabel = new Label { StyleClass = new[] { App.Platform.Forms.Consts.CssClasses.StackLayoutPeriodViewLabel }, StyleId = "Next" };

            StyleClass = new[] { App.Platform.Forms.Consts.CssClasses.StackLayoutPeriodView };
            Orientation = StackOrientation.Horizontal;
            VerticalOptions = LayoutOptions.Center;

            SetupControls();

            CurrentDate = Resolver.Resolve<Clock>().Today.GetStartDayOfWeek(FirstDayOfWeek);
        }

        protected virtual void SetupControls()
        {
            Children.Add(PreviousButton);
            Children.Add(DateLabel);
            Children.Add(NextButton);

            PreviousButton.Command = new Command<int>(Advance);
            NextButton.Command = new Command<int>(Advance);

            _todayButton = new Button { Command = new Command(GetToToday), Text = Resolver.Resolve<Localization>().SchedulePage.TodayButtonText, StyleClass = new[] { App.Platform.Forms.Consts.CssClasses.StackLayoutPeriodViewButtonTodayButton }, ClassId = "TodayButton", StyleId = "TodayButton" };

            Children.Add(_todayButton);
        }

        /// <summary>
        /// The buttons pass -1 or 1, so -1 moves the date back seven days. CurrentDate is set
        /// before the event fires, so handlers read the new week.
        /// </summary>
        protected void Advance(int weeks)
        {
            CurrentDate = CurrentDate.AddDays(weeks * 7);
            CurrentWeekChanged(this, CurrentDate);
        }

        protected void GetToToday()
        {
            CurrentDate = Resolver.Resolve<Clock>().Today.GetStartDayOfWeek(FirstDayOfWeek);
            TodayClicked(this);
        }

        /// <summary>
        /// The "/" in the fixed pattern becomes the culture's date separator. Once the date is not
        /// after today, for example this week's start, the previous button is hidden, which keeps
        /// navigation from moving further back.
        /// </summary>
        protected virtual void UpdateView()
        {
            DateLabel.Text = string.Format(Resolver.Resolve<Localization>().SchedulePage.WeekOfText, CurrentDate.ToString("dd/MM/yyyy", Resolver.Resolve<Localization>().Culture));

            if (CurrentDate <= Resolver.Resolve<Clock>().Today)
            {
                ClassId = "Today";
                StyleClass = new[] { App.Platform.Forms.Consts.CssClasses.StackLayoutPeriodView, App.Platform.Forms.Consts.CssClasses.StackLayoutPeriodViewToday };
                PreviousButton.IsVisible = false;
            }
            else
            {
                StyleClass = new[] { App.Platform.Forms.Consts.CssClasses.StackLayoutPeriodView };
                ClassId = "";
                PreviousButton.IsVisible = true;
                PreviousButton.ReloadStyleClass();
            }
            
        }
    }
}
