/*
 * Maps the body that stars or unstars an item: the item's id, its type and the wanted state.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Star
{
	public class Form
	{
		#region Public Enums

		/// <summary>
		/// The EnumMember values are the capitalized type names written to JSON, except None, which
		/// is lowercase "none". None is the zero value, so a form whose type is never set carries
		/// None.
		/// </summary>
		public enum StarrableTypeEnum
		{
			[EnumMember(Value = "none"        )] None,
			[EnumMember(Value = "Workout"     )] Workout,
			[EnumMember(Value = "Announcement")] Announcement,
			[EnumMember(Value = "Service")] Service,
			[EnumMember(Value = "AnnouncementCategory")] AnnouncementCategory,
			[EnumMember(Value = "WorkoutCategory")] WorkoutCategory,
			[EnumMember(Value = "ContentProviderProduct")] ContentProviderProduct,
			[EnumMember(Value = "ContentProviderCategory")] ContentProviderCategory
		}

		#endregion

		#region Public Properties

		[JsonProperty("starrable_id")] public long StarrableId { get; set; }
		[JsonProperty("starrable_type")] public StarrableTypeEnum StarrableType { get; set; }
		/// <summary>
		/// False means the item is unstarred, so one form covers both directions.
		/// </summary>
		[JsonProperty("starred")] public bool Starred { get; set; }

		#endregion
	}
}
