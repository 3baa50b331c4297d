/*
 * Announcement record that Json.NET fills and SQLite-net stores in Announcement_Show. Its opened
 * flag is kept apart, in AnnouncementLocal rows that share its Id, and is read and written through
 * the IRepository resolved from the IoC container.
 */
using App.Platform.Ioc;
using App.Platform.Services.DatabaseService;
using Newtonsoft.Json;
using SQLite;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Serialize.Announcement
{
    [Table("Announcement_Show")]
    public class Show
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// The SQLite key reads and writes Id directly, so the stored key and the JSON id are
        /// always the same value.
        /// </summary>
        [PrimaryKey]
        public long LocalSqliteId
        {
            get => Id;
            set => Id = value;
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("sub_title")]
        public string SubTitle { get; set; }

        [JsonProperty("thumbnail_url")]
        public string ThumbnailUrl { get; set; }

        [JsonProperty("announcement_image_url")]
        public string AnnouncementImageUrl { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("kind")]
        public KindEnum Kind { get; set; }
        public enum KindEnum
        {
            [EnumMember(Value = "none")]
            None,

            [EnumMember(Value = "video")]
            Video,

            [EnumMember(Value = "pdf")]
            Pdf,

            [EnumMember(Value = "text")]
            Text
        }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("media_file_url")]
        public string MediaFileUrl { get; set; }

        [JsonProperty("starred")]
        public bool Starred { get; set; }

        /// <summary>
        /// Saves an AnnouncementLocal with this Id and the given flag, so calling it with false
        /// marks the announcement as unopened again.
        /// </summary>
        public void SetOpened (bool opened = true)
        {
            var Repo = Resolver.Resolve<IRepository> ();

            Repo.Save (new AnnouncementLocal { Id = Id, Opened = opened }, false);
        }

        public bool GetOpened ()
        {
            var Repo = Resolver.Resolve<IRepository> ();

            var result = Repo.Get<AnnouncementLocal> (Id, false);

            // With no stored row, the announcement counts as not opened until SetOpened is called.
            return result?.Opened ?? false;
        }
    }
}
