/*
 * Describes an announcement category both as received in JSON and as stored in the local table
 * AnnouncementCategory_Index. The primary key mirrors the server id, and tags are linked through a
 * join table. A Downloaded flag is kept only in memory.
 */
using System;
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.Tag;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Member.Base.Api.Models.Serialize.AnnouncementCategory
{
    [Table("AnnouncementCategory_Index")]
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// Primary-key alias of Id, so the local row shares the server id; both properties read and
        /// write the same value.
        /// </summary>
        [PrimaryKey]
        public long LocalSqliteId { get => Id; set => Id = value; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("colour")]
        public string Colour { get; set; }

        [JsonProperty("disabled")]
        public bool Disabled { get; set; }

        [JsonProperty("is_overall_category")]
        public bool IsOverallCategory { get; set; }

        [JsonProperty("priority")]
        public long Priority { get; set; }

        [JsonProperty("logo_url")]
        public string LogoUrl { get; set; }

        [JsonProperty("starred")]
        public bool Starred { get; set; }
        
        [JsonProperty("timestamp")]
        public DateTime? Timestamp { get; set; }
        
        [JsonProperty("club_id")]
        public long ClubId { get; set; }

        [ManyToMany(typeof(TagAnnouncementCategoryJoin), CascadeOperations = CascadeOperation.All)]
        public List<Member.Base.Api.Models.Serialize.Tag.Index> Tags { get; set; }

        /// <summary>
        /// Ignored by SQLite, so it is never saved and reads back as false on rows loaded from the
        /// table.
        /// </summary>
        [Ignore]
        public bool Downloaded { get; set; }
    }
}
