/*
 * Maps a tag category from the API's JSON: its flags, its logo, the entity types it applies to,
 * and one translated name for each string key.
 */
using Member.Base.Api.Models.Tags;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Serialize.TagCategory
{
	public class Lang
	{
		#region Public Properties

		[JsonProperty("name")]
		public string Name { get; set; }

		#endregion
	}

	public class Index
	{
		#region Public Properties

		[JsonProperty("id"                   )]
		public long Id { get; set; }

		[JsonProperty("disabled"             )]
		public bool Disabled { get; set; }

		/// <summary>
		/// Each key maps to a Lang that holds only a name. The dictionary is null if the JSON
		/// carries no translations.
		/// </summary>
		[JsonProperty("translations"         )]
		public Dictionary<string, Lang> Translations { get; set; }

		[JsonProperty("tag_category_entities")]
		public List<Tags.Index.TagEntityType> TagCategoryEntities { get; set; }

		[JsonProperty("logo_url"             )]
		public string LogoUrl { get; set; }

		#endregion
	}
}
