/*
 * Describes an announcement both as it arrives in JSON and as a row in the local SQLite table
 * Announcement_Index. One class does both jobs through Newtonsoft and sqlite-net attributes. Its
 * tags are linked through a separate join table. Whether the user has opened it is read from a
 * separate local record that uses the same id.
 */
using System;
using System.Collections.Generic;
using App.Platform.Ioc;
using App.Platform.Services.DatabaseService;
using Member.Base.Api.Models.Serialize.Tag;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Member.Base.Api.Models.Serialize.Announcement
{
    [Table("Announcement_Index")]
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// Alias of Id that carries the primary key, so the local row is keyed by the server id;
        /// reading or writing either property touches the same value.
        /// </summary>
        [PrimaryKey]
        public long LocalSqliteId { get => Id; set => Id = value; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sub_title")] public string SubTitle { get; set; }

        [JsonProperty("thumbnail_url")] public string ThumbnailUrl { get; set; }

        [JsonProperty("announcement_image_url")]
        public string AnnouncementImageUrl { get; set; }

        [JsonProperty("kind")] public KindEnum Kind { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("media_file_url")] public string MediaFileUrl { get; set; }

        [JsonProperty("url")] public string Url { get; set; }

        [JsonProperty("source_url")] public string SourceUrl { get; set; }

        [JsonProperty("starred")] public bool Starred { get; set; }

        [JsonProperty("timestamp")]
        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Not a column: tags are linked through rows of TagAnnouncementJoin, and
        /// CascadeOperation.All lets the extension's recursive read, insert and delete calls carry
        /// through to them.
        /// </summary>
        [ManyToMany(typeof(TagAnnouncementJoin), CascadeOperations = CascadeOperation.All)]
        public List<Member.Base.Api.Models.Serialize.Tag.Index> Tags { get; set; }


        /// <summary>
        /// Resolves the repository on each call and fetches the AnnouncementLocal row with this Id;
        /// a null lookup gives false, so an announcement with no local row counts as unopened.
        /// </summary>
        public bool GetOpened()
        {
            return Resolver.Resolve<IRepository>().Get<AnnouncementLocal>(Id)?.Opened ?? false;
        }
        
        /// <summary>
        /// Each member pairs a lowercase wire name with a fixed number, e.g. "video" with Video =
        /// 1.
        /// </summary>
        public enum KindEnum
        {
            [System.Runtime.Serialization.EnumMember(Value = "none")]
            None = 0,

            [System.Runtime.Serialization.EnumMember(Value = "video")]
            Video = 1,

            [System.Runtime.Serialization.EnumMember(Value = "pdf")]
            Pdf = 2,

            [System.Runtime.Serialization.EnumMember(Value = "text")]
            Text = 3,
        }
    }
        
}
