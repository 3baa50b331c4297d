/*
 * Maps song selections to the WorkoutSettings table, one row per WorkoutId; SQLiteNetExtensions
 * stores SongIds as a text blob in SelectedIds.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace Member.Base.Models.Settings
{
    [Table("WorkoutSettings")]
    public class WorkoutSettings
    {
        [PrimaryKey]
        public long WorkoutId { get; set; }

        [TextBlob("SelectedIds")]
        public IEnumerable<string> SongIds { get; set; }

        public string SelectedIds { get; set; }
    }
}
