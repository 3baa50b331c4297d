using App.Platform.Ioc;
using App.Platform.Services.DatabaseService;
using System.Runtime.CompilerServices;

namespace Member.Base.Api.Models.Serialize.Announcement
{
    /// <summary>
    /// Device-only table keyed by announcement id, kept separate so server refreshes of
    /// Announcement_Show leave read state alone.
    /// </summary>
    [SQLite.Table ("Announcement_Local")]
    public class AnnouncementLocal
    {
        [SQLite.PrimaryKey]
        public long Id { get; set; }

        /// <summary>
        /// Local Opened flag, used to check new items(e.g. Announcement)
        /// </summary>
        public bool Opened { get; set; }
    }
}
