/*
 * Shows a row of seven day buttons for one Monday-to-Sunday week between previous-week and
 * next-week buttons, and keeps Day as the selected date. Every change to Day goes through its
 * setter into UpdateView, which relabels the buttons, marks the selected one, rebinds the commands
 * and raises OnDateChanged. Choosing a day or shifting a week clamps Day so it is never earlier
 * than the clock's today. The first Day is today.
 */
using App.Platform.Forms.Controls;
using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using App.Platform.Utils;
using Xamarin.Forms;
using System;
using Brasalia.Core;

namespace Member.Base.Views
{
    public class WeekSelector : StackLayout
    {
        protected ExtendedButton PreviousWeek;

        protected ExtendedButton NextWeek;

        protected Label DateLabel;

        protected ExtendedButton[] Days;

        public event Action<DateTime> OnDateChanged;

        private DateTime _day;

        /// <summary>
        /// The private setter runs UpdateView on every assignment, including an assignment of the
        /// same date.
        /// </summary>
        public DateTime Day
        {
            get
            {
                return _day;
            }
            private set
            {
                _day = value;

                UpdateView();
            }
        }

        public WeekSelector()
        {
            // The CommandParameter values -1 and 1 are the week offsets that OnShiftClick
            // multiplies by 7.
            PreviousWeek = new ExtendedButton { StyleClass = new[] { "WeekSelectorStackLayoutExtendedButtonPrevious" }, CommandParameter = -1 };
            NextWeek = new ExtendedButton { StyleClass = new[] { "WeekSelectorStackLayoutExtendedButtonNext" }, CommandParameter = 1 };
            DateLabel = new Label { StyleClass = new[] { "WeekSelectorStackLayoutLabel" } };
            Days = new[] {
                new ExtendedButton { StyleClass = new [] { "WeekSelectorStackLayoutExtendedButton" }},
                new ExtendedButton { StyleClass = new [] { "WeekSelectorStackLayoutExtendedButton" }},
                new ExtendedButton { StyleClass = new [] { "WeekSelectorStackLayoutExtendedButton" }},
                new ExtendedButton { StyleClass = new [] { "WeekSelectorStackLayoutExtendedButton" }},
                new ExtendedButton { StyleClass = new [] { "WeekSelectorStackLayoutExtendedButton" }},
                new ExtendedButton { StyleClass = new [] { "WeekSelectorStackLayoutExtendedButton" }},
                new ExtendedButton { StyleClass = new [] { "WeekSelectorStackLayoutExtendedButton" }}
            };

            // The empty handler keeps OnDateChanged non-null, because UpdateView calls it with no
            // null check. It must be set before SetupUI, because SetupUI sets Day, so this first
            // call fires before any outside subscriber exists.
            OnDateChanged = (DateTime s) => { };

            SetupUI();
        }

        protected void SetupUI()
        {
            NavigableElementHelper.SetStyleClass(this, "WeekSelectorStackLayout");

            Children.Add(PreviousWeek);
            Children.Add(Days[0]);
            Children.Add(Days[1]);
            Children.Add(Days[2]);
            Children.Add(Days[3]);
            Children.Add(Days[4]);
            Children.Add(Days[5]);
            Children.Add(Days[6]);
            Children.Add(NextWeek);

            // This first assignment of Day triggers UpdateView, which gives the buttons their
            // labels and commands.
            Day = Resolver.Resolve<Clock>().Today;
        }

        protected void OnDayClick(object argument)
        {
            // A past date is assigned first and then replaced by today, so UpdateView and
            // OnDateChanged run twice in that case.
            Day = (DateTime)argument;
            AdjustDateIfLessThenToday();
        }

        private void AdjustDateIfLessThenToday()
        {
            if (Day < Resolver.Resolve<Clock>().Today)
            {
                Day = Resolver.Resolve<Clock>().Today;
            }
        }

        protected void OnShiftClick(object argument)
        {
            // argument is -1 or 1, so a Wednesday moves to the previous or next Wednesday. If the
            // result is before today, Day snaps to today.
            Day = _day.AddDays((int)argument * 7);
            AdjustDateIfLessThenToday();
        }

        protected void UpdateView()
        {
            var firstDayOfWeek = DayOfWeek.Monday;
            // DayOfWeek counts from Sunday as 0 and Monday as 1. For a Thursday, diff is -3, which
            // gives that week's Monday. For a Sunday, diff is 1, so the next line subtracts 7 as
            // well, which gives the Monday six days earlier.
            var diff = (int)firstDayOfWeek - (int)_day.DayOfWeek;
            var begin = (int)_day.DayOfWeek < (int)firstDayOfWeek
                ? _day.AddDays(diff).AddDays(-7)
                : _day.AddDays(diff);

            for (var i = 0; i < 7; i++)
            {
                var date = begin.AddDays(i);
                var dayName = date.ToString("ddd", Resolver.Resolve<Localization>().Culture);
                // Each label is the first two characters of the culture's abbreviated day name, a
                // newline, then the day number, such as "Mo\n14" with an English culture.
                var label = dayName.Length > 0 ? string.Format("{0}\n{1}", dayName.Substring(0, 2), date.Day) : string.Empty;

                Days[i].Text = label;

                // Every date is _day plus a whole number of days, so exactly one of the seven
                // equals _day and gets the selected class.
                if (_day == date)
                {
                    NavigableElementHelper.AddStyleClass(Days[i], "WeekSelectorStackLayoutExtendedButtonSelected");
                }
                else
                {
                    NavigableElementHelper.DeleteStyleClass(Days[i], "WeekSelectorStackLayoutExtendedButtonSelected");
                }

                // Commands are created again on each update, and each button's parameter is its
                // own date, which OnDayClick casts back to DateTime.
                Days[i].Command = new Command(OnDayClick);
                Days[i].CommandParameter = date;
            }

            PreviousWeek.Command = new Command(OnShiftClick);
            NextWeek.Command = new Command(OnShiftClick);

            DateLabel.Text = _day.ToString("dddd dd MMM yyyy", Resolver.Resolve<Localization>().Culture).ToUpper();

            OnDateChanged(_day);
        }
    }
}
