/*
 * Static lookups that pick display colors: one from stored color settings in the repository, two
 * from fixed id tables with a shared fallback.
 */
using System;
using Member.Base.Api.Models.Serialize.Service;
using Member.Base.Api.Models.Serialize.ActivityCategory;
using Xamarin.Forms;

using App.Platform.Services.DatabaseService;
using App.Platform.Ioc;
using Color = Xamarin.Forms.Color;

namespace Member.Base.Helpers
{
	public class OccurrenceHelper
	{
		public static Color GetActivityCategoryColor(long activityCategoryId, Color defaultColor)
		{
			var repository = Resolver.Resolve<IRepository>();
			Member.Base.Api.Models.Serialize.Service.Color colorSetting;

			// Finds the stored setting for this activity category; if none is found, colorString
			// stays empty and defaultColor is returned.
			colorSetting = repository.Find<Member.Base.Api.Models.Serialize.Service.Color>(x => x.ActivityCategoryId == activityCategoryId);

			string colorString = string.Empty;

			if (colorSetting is object)
			{
				// With the flag set, the color comes from the activity category record instead; a
				// missing record also leaves colorString empty, which falls back to defaultColor.
				if (colorSetting.UseActivityScheduleColors)
				{
					var ac = repository.Get<Api.Models.Serialize.ActivityCategory.Index>(colorSetting.ActivityCategoryId);

					colorString = ac?.ScheduleColorHeader ?? colorString;
				}
				else
				{
					colorString = colorSetting.ScheduleColorHeader;
				}
			}

			if(!string.IsNullOrEmpty(colorString))
			{
				return Color.FromHex(colorString);
			}

			return defaultColor;
		}

		public static Color GetServiceCategoryColor(long serviceCategoryId)
		{
			switch (serviceCategoryId)
			{
				case 1:
					return Color.FromHex("#64C399");

				case 2:
					return Color.FromHex("#FBEE2D");

				case 3:
					return Color.FromHex("#F277BA");

				case 5:
					return Color.FromHex("#3EC5E2");

				case 6:
					return Color.FromHex("#F47727");

				case 10:
					return Color.FromHex("#A65E9C");

				// Any id outside 1, 2, 3, 5, 6 and 10, such as 4, gets this fallback.
				default:
					return Color.FromHex("#E01C23");
			}
		}

		public static Color GetTagColor(long? tagId)
		{
			if (tagId is object)
			{
				switch (tagId)
				{
					case 118:
						return Color.FromHex("#64C399");

					case 120:
						return Color.FromHex("#F277BA");

					case 121:
						return Color.FromHex("#F47727");

					case 122:
						return Color.FromHex("#A65E9C");

					case 117:
						return Color.FromHex("#3EC5E2");

					case 119:
						return Color.FromHex("#FBEE2D");

					case 140:
						return Color.FromHex("#E01C23");
				}
			}

			// A null tagId or an unlisted id returns the same value as id 140.
			return Color.FromHex("#E01C23");

		}

	}
}
