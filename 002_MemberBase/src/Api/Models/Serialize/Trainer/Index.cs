/*
 * Maps a trainer in list form. It derives Initials from the name, and [Ignore] keeps that computed
 * value out of any SQLite mapping.
 */
using App.Platform.Api.Fields;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Linq;

namespace Member.Base.Api.Models.Serialize.Trainer
{
	public class Index
	{
		#region Public Properties

		[JsonProperty("id"    )] public long       Id    { get; set; }
		[JsonProperty("name"  )] public string     Name  { get; set; }
		[JsonProperty("email" )] public string     Email { get; set; }
		/// <summary>
		/// NullValueHandling.Include writes a missing image as an explicit null instead of leaving
		/// the key out.
		/// </summary>
		[JsonProperty("image", NullValueHandling = NullValueHandling.Include)] public Attachment Image { get; set; }

		/// <summary>
		/// Takes the first character of each space-separated word, keeping its case. "Anna maria
		/// Lee" gives "AmL". Name must be set.
		/// </summary>
		[Ignore]
		public string Initials => string.Concat( Name.Split( new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries ).Select( x => x[ 0 ] ) );

		#endregion
	}
}
