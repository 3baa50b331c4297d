/*
 * Maps a trainer's detailed form, with qualifications, bio, image and cover photo. It derives
 * FirstName from the name.
 */
using App.Platform.Api.Fields;
using Newtonsoft.Json;
using SQLite;
using System;

namespace Member.Base.Api.Models.Serialize.Trainer
{
	public class Show
	{
		#region Public Properties

		[JsonProperty("id"             )] public long          Id             { get; set; }
		[JsonProperty("name"           )] public string        Name           { get; set; }
		[JsonProperty("email"          )] public string        Email          { get; set; }
		[JsonProperty("qualifications" )] public string        Qualifications { get; set; }
		[JsonProperty("bio"            )] public string        Bio            { get; set; }
		[JsonProperty("image"          )] public Attachment    Image          { get; set; }
		/// <summary>
		/// A null cover photo is written as null rather than left out.
		/// </summary>
		[JsonProperty("cover_photo", NullValueHandling = NullValueHandling.Include)] public Attachment    CoverPhoto     { get; set; }
		/// <summary>
		/// Splits on single spaces and keeps empty parts, so "Anna Lee" gives "Anna" but " Anna"
		/// gives an empty string. Name must be set.
		/// </summary>
		[Ignore]
		public string FirstName => Name.Split( ' ' )[ 0 ];

		#endregion
	}
}
