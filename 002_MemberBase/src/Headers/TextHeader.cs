/*
 * List header cell that maps a group model to its title, like CollectionTextHeader but built on a
 * ViewCell with a fixed height and a single switch expression. A Day of ElementViewModel is first
 * rebuilt as a Day of occurrence Index, so both forms get the same date text.
 */
using System;
using App.Platform.Forms;
using Xamarin.Forms;

using App.Platform.Ioc;
using Member.Base.Api.Models.Serialize.Occurrence;
using System.Linq;
using Member.Base.Api.Models.Serialize.ClientServicePackage;
using Member.Base.Api.Models.Serialize.TimeSlot;
using Member.Base.Api.Models.Serialize.Excercise;
using Show = Member.Base.Api.Models.Serialize.Excercise.Show;
using Member.Base.Api.Models.Serialize.PaymentTransaction;
using Member.Base.Services;
using Member.Base.Headers.GroupingCollections;
using App.Platform.ViewModels;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Headers
{
    [Provides(typeof(TextHeader))]
    public class TextHeader : ViewCell
    { 
        // An initializer, so the label exists when the base constructor calls SetupUI.
        public Label Label { get; set; } = new Label { StyleClass = new[] { "TextHeaderStackLayoutLabel" } };

        protected override void SetupUI()
        {
            // Fixed row height of 25 for every header.
            Height = 25;

            Grid layout = new Grid { StyleClass = new[] { "TextHeaderStackLayout" } };

            layout.Children.Add(Label);

            View = layout;
        }

		protected override void OnModelUpdated(object model)
        {
            base.OnModelUpdated(model);

            // Resolved once and shared by all the date arms below.
            var resolvedLocalization = Resolver.Resolve<Localization>();

            if (model is Day<ElementViewModel> d)
            {
                // Each element's Model must be an occurrence Index; the cast runs as the Day
                // constructor enumerates the query.
                var occurrences = (from m in d select (Api.Models.Serialize.Occurrence.Index)m.Model);
                model = new Day<Api.Models.Serialize.Occurrence.Index>(d.Date, occurrences);
            }
            // The first matching arm wins, and any unmatched model keeps the label's current text.
            // Client service package days get the current club name prepended to the date with no
            // separator.
            Label.Text = model switch
            {
                Day<Api.Models.Serialize.Occurrence.Index> day => day.Date.ToString(resolvedLocalization.SchedulePage.HeaderFormat, resolvedLocalization.Culture),
                Day<Api.Models.Serialize.ClientServicePackage.Index> clientServicePackageDay => Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClub.Name + clientServicePackageDay.Date.ToString(resolvedLocalization.ClientServicePackagesPage.HeaderFormat, resolvedLocalization.Culture),
                Day<Api.Models.Serialize.TimeSlot.Index> timeSlotDay => timeSlotDay.Date.ToString(resolvedLocalization.SchedulePage.HeaderFormat, resolvedLocalization.Culture),
                StringGrouping<Show> showGroup => showGroup.Name,
                StringGrouping<Money> moneyGroup => moneyGroup.Name,
                string s =>  s,

				_ => Label.Text,
            };
        }
	}
}
