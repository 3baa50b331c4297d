/*
 * Shows a time slot as a row with its time text and an arrow image. Times are converted with
 * ToClubTime and formatted as HH:mm in the culture of the resolved Localization.
 */
using App.Platform.Forms;
using App.Platform.Ioc;
using App.Platform.Utils;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

using Model = Member.Base.Api.Models.Serialize.TimeSlot.Index;

namespace Member.Base.Cells
{
    [Provides(typeof(TimeslotCell))]
	public class TimeslotCell : ViewCell
	{
		protected override void SetupUI()
		{
			NameLabel = new Label
			{
				StyleClass = new[] { "TimeslotCellStackLayoutLabel" }
			};

			View = new StackLayout
			{
				StyleClass = new[] { "TimeslotCellStackLayout" },
				Children =
				{
					NameLabel,
					GetArrowImage()
				}
			};
		}

		protected override void OnModelUpdated(object model)
		{
			var timeslot = model as Model;

			if (timeslot != null)
			{
				// Localization is resolved again on every model update.
				var localization = Resolver.Resolve<Localization>();

				// When start and end are equal, a single time such as "09:00" is shown. Otherwise
				// a range such as "09:00 - 10:30" is shown.
				if (timeslot.Since == timeslot.Till) {
					NameLabel.Text = timeslot.Since.ToClubTime().ToString("HH:mm", localization.Culture);
				} else {
					NameLabel.Text = timeslot.Since.ToClubTime().ToString("HH:mm", localization.Culture) + " - " + timeslot.Till.ToClubTime().ToString("HH:mm", localization.Culture);
				}
			}
		}
	}
}
