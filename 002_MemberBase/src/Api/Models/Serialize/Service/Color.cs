/*
 * Holds a service's schedule color settings as the API sends them, and maps them through the
 * SQLite attributes to rows of the ServiceColor table.
 */
using Newtonsoft.Json;
using SQLite;

namespace Member.Base.Api.Models.Serialize.Service
{
	[Table( "ServiceColor")]
	public class Color
	{
		#region Public Properties

		/// <summary>
		/// Id is both the JSON id and the table's primary key, so two stored rows cannot share an
		/// Id.
		/// </summary>
		[JsonProperty("id"                           ), PrimaryKey] public long   Id                           { get; set; }
		/// <summary>
		/// The category id is a plain column, with no foreign key declared.
		/// </summary>
		[JsonProperty("activity_category_id"         )] public long   ActivityCategoryId         { get; set; }
		[JsonProperty("schedule_color_header"        )] public string ScheduleColorHeader        { get; set; }
		[JsonProperty("schedule_color_header_text"   )] public string ScheduleColorHeaderText    { get; set; }
		[JsonProperty("schedule_color_body"          )] public string ScheduleColorBody          { get; set; }
		[JsonProperty("schedule_color_body_text"     )] public string ScheduleColorBodyText      { get; set; }
		[JsonProperty("use_activity_schedule_colors" )] public bool   UseActivityScheduleColors  { get; set; }

		#endregion
	}
}
