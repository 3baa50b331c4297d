/*
 * Holds one item that a stats tick points at: an optional id and an optional type, where each type
 * member's EnumMember value carries that type's string.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Stats.Create
{
	/// <summary>
	/// DataItem.
	/// </summary>
	public partial class DataItem
	{
		/// <summary>
		/// TypeEnum.
		/// </summary>
		public enum TypeEnum
		{
			/// <summary>
			/// As the first member, None is the default TypeEnum value; an unset Type stays null
			/// instead.
			/// </summary>
			[EnumMember(Value = "none")]
			None,

			/// <summary>
			/// Each member name copies its EnumMember string, with every :: turned into an
			/// underscore.
			/// </summary>
			[EnumMember(Value = "Heritage::Workouts::Workout")]
			Heritage_Workouts_Workout,

			[EnumMember(Value = "Heritage::Media::Announcement")]
			Heritage_Media_Announcement,
		}

		/// <summary>
		/// Id.
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }

		/// <summary>
		/// Type.
		/// </summary>
		[JsonProperty(PropertyName = "type")]
		public TypeEnum? Type { get; set; }
	}
}
