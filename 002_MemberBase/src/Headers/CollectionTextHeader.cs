/*
 * Collection-view header that turns a group model into its title text. OnModelUpdated first
 * unwraps a Day of ElementViewModel into a Day of occurrence Index. It then checks the model
 * against each known group type in turn and writes the matching text into Label; a model of any
 * other type leaves the text as it was.
 */
using System;
using App.Platform.Forms;
using Xamarin.Forms;

using App.Platform.Forms.Helpers;
using App.Platform.Ioc;
using Member.Base.Api.Models.Serialize.Occurrence;
using System.Linq;
using Member.Base.Api.Models.Serialize.ClientServicePackage;
using Member.Base.Api.Models.Serialize.TimeSlot;
using Member.Base.Api.Models.Serialize.Excercise;
using Show = Member.Base.Api.Models.Serialize.Excercise.Show;
using Member.Base.Api.Models.Serialize.PaymentTransaction;
using Member.Base.Headers.GroupingCollections;
using App.Platform.ViewModels;
using Member.Base.Services;

namespace Member.Base.Headers
{
    public class CollectionTextHeader : CollectionViewCell
    {
        public Label Label { get; set; }

        protected override void SetupUI()
        {
            Label = new Label
            {
                Padding = new Thickness(10,0)
            };

            Label.SetStyleClass("TextHeaderStackLayoutLabel");

            Content = Label;
        }

		protected override void OnModelUpdated(object model)
        {
            base.OnModelUpdated(model);

			if (model is Day<ElementViewModel> d)
            {
                // The query is deferred and the Day constructor enumerates it, so every element's
                // Model must be an occurrence Index for the cast to succeed.
                var occurrences = (from x in d select (Api.Models.Serialize.Occurrence.Index)x.Model);

                 if (occurrences is object)
                {
                    model = new Day<Api.Models.Serialize.Occurrence.Index>(d.Date, occurrences);
                }
            }


			if (model is Day<Api.Models.Serialize.Occurrence.Index> day)
            {
                // Occurrence and time slot days both use SchedulePage.HeaderFormat with the
                // localization culture.
                Label.Text = day.Date.ToString(Resolver.Resolve<Localization>().SchedulePage.HeaderFormat, Resolver.Resolve<Localization>().Culture);
            }
            if (model is Day<Api.Models.Serialize.ClientServicePackage.Index> clientServicePackageDay)
            {
                // The current club's name is prepended directly to the formatted date, with no
                // separator added here.
                Label.Text = Resolver.Resolve<IRuntimeSettingsService>().Session.CurrentClub.Name + clientServicePackageDay.Date.ToString(Resolver.Resolve<Localization>().ClientServicePackagesPage.HeaderFormat, Resolver.Resolve<Localization>().Culture);
            }
            if (model is Day<Api.Models.Serialize.TimeSlot.Index> timeSlotDay)
            {
                Label.Text = timeSlotDay.Date.ToString(Resolver.Resolve<Localization>().SchedulePage.HeaderFormat, Resolver.Resolve<Localization>().Culture);
            }
            // Grouping headers show the group's Name as is.
            if (model is StringGrouping<Show> showGroup)
            {
                Label.Text = showGroup.Name;
            }
            if (model is StringGrouping<Money> moneyGroup)
            {
                Label.Text = moneyGroup.Name;
            }

            if (model is string s)
            {
                Label.Text = s;
            }
		}
	}
}
