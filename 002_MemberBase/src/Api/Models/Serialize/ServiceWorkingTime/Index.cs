/*
 * Maps a named working-time entry with its color, its flags and the lookup entries of the services
 * attached to it.
 */
using Member.Base.Api.Models.Serialize.Service;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Serialize.ServiceWorkingTime
{
	public class Index
	{
		#region Public Properties

		[JsonProperty("id"          )] public long       Id          { get; set; }
		[JsonProperty("title"       )] public string     Title       { get; set; }
		[JsonProperty("color"       )] public string     Color       { get; set; }
		/// <summary>
		/// Standard and Disabled are nullable, so an absent value stays null, while Editable falls
		/// back to false.
		/// </summary>
		[JsonProperty("standard"    )] public bool?      Standard    { get; set; }
		[JsonProperty("disabled"    )] public bool?      Disabled    { get; set; }
		[JsonProperty("editable"    )] public bool       Editable    { get; set; }
		/// <summary>
		/// Each entry uses the short Service.Lookup form, not the full Index.
		/// </summary>
		[JsonProperty("services"    )] public List<Service.Lookup> Services    { get; set; }

		#endregion
	}
}
