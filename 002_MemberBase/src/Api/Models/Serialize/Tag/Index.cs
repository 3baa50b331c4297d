/*
 * Maps a tag from the API's JSON and stores it in SQLite, together with two join tables. These
 * join tables link tags to announcement categories and to announcements. SQLiteNetExtensions uses
 * the ManyToMany attributes and the join tables' ForeignKey pairs to read and write the linked
 * lists.
 */
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.AnnouncementCategory;
using Member.Base.Api.Models.Serialize.Announcement;
using Member.Base.Api.Models.Serialize.ContentProviderCategory;

namespace Member.Base.Api.Models.Serialize.Tag
{
	[SQLite.Table ( "Tag_Index" )]
	public class Index
	{
		#region Public Properties


		[JsonProperty("id"             )]
		public long Id { get; set; }

		/// <summary>
		/// The SQLite primary key reads and writes the same value as Id, so the key and the JSON id
		/// always match.
		/// </summary>
		[PrimaryKey]
		public long LocalSqliteId
		{
			get => Id;
			set => Id = value;
		}

		[JsonProperty("tag_image_url"  )]
		public string TagImageUrl { get; set; }

		[JsonProperty("name"           )]
		public string Name { get; set; }

		/// <summary>
		/// [Ignore] keeps the tag category out of the table, so it is filled from JSON but is not
		/// restored when a tag is read back from SQLite.
		/// </summary>
		[JsonProperty("tag_category"   )]
		[Ignore]
		public Serialize.TagCategory.Index TagCategory { get; set; }

		/// <summary>
		/// With CascadeOperation.All, the recursive read, insert and delete operations of
		/// SQLiteNetExtensions follow these lists through the join tables below.
		/// </summary>
		[ManyToMany(typeof(TagAnnouncementCategoryJoin), CascadeOperations = CascadeOperation.All)]
		public List<AnnouncementCategory.Index> AnnouncementCategories { get; set; }

		[ManyToMany(typeof(TagAnnouncementJoin), CascadeOperations = CascadeOperation.All)]
		public List<Serialize.Announcement.Index> Announcements { get; set; }
		#endregion
	}

	/// <summary>
	/// Each row pairs one announcement category with one tag.
	/// </summary>
	[Table ( "Tag_AnnouncementCategoryJoin" )]
	public class TagAnnouncementCategoryJoin
	{
		#region Public Properties

		[ForeignKey ( typeof ( AnnouncementCategory.Index ) )]
		public long AnnouncementCategoryId { get; set; }

		[ForeignKey ( typeof ( Index ) )]
		public long TagId { get; set; }

		#endregion
	}

	/// <summary>
	/// Each row pairs one announcement with one tag.
	/// </summary>
	[Table ( "Tag_AnnouncementJoin" )]
	public class TagAnnouncementJoin
	{
		#region Public Properties

		[ForeignKey ( typeof ( Announcement.Index ) )] public long AnnouncementId { get; set; }

		[ForeignKey ( typeof ( Tag.Index ) )] public long TagId { get; set; }

		#endregion
	}
}
