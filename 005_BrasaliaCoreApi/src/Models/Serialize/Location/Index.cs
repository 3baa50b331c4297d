/*
 * Serves as a JSON model and as a row in the SQLite table Location_Index, keyed by Id. Through
 * SQLite-Net Extensions' TextBlob, the nested Directory is kept in the DirectoryBlobbed text
 * column. RealId and NameCode are computed, and Ignore keeps both out of the table.
 */
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace Brasalia.Core.Api.Models.Serialize.Location
{
    [Table("Location_Index")]
    public class Index
    {
        [PrimaryKey]
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("parent_id")]
        public long? ParentId { get; set; }

        [JsonProperty("hidden")]
        public bool Hidden { get; set; }

        [JsonProperty("region_id")]
        public long? RegionId { get; set; }

        [JsonProperty("alt_id")]
        public string AltId { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("short_code")]
        public string ShortCode { get; set; }

        [JsonProperty("number")]
        public long? Number { get; set; }

        [JsonProperty("latitude")]
        public float? Latitude { get; set; }

        [JsonProperty("longitude")]
        public float? Longitude { get; set; }

        [JsonProperty("directory_is_enabled")]
        public bool DirectoryIsEnabled { get; set; }

        [JsonProperty("parent_name")]
        public string ParentName { get; set; }

        [JsonProperty("directory")]
        [TextBlob("DirectoryBlobbed")]
        public Brasalia.Core.Api.Models.Serialize.Directory.Show Directory { get; set; }

        /// <summary>
        /// Text column backing Directory. It must stay a public read/write string so SQLite-Net
        /// maps it, and the extensions' WithChildren reads and writes fill it, not JSON.
        /// </summary>
        public string DirectoryBlobbed { get; set; }

        [Ignore]
        public long? RealId
        {
            get
            {
                // Negative ids map to null, while zero and positive ids pass through: Id -3 gives
                // null, Id 0 gives 0.
                if (Id >= 0)
                    return Id;

                return null;
            }
        }

        [Ignore]
        public string NameCode
        {
            get
            {
                // A non-empty ShortCode wins. Otherwise Name must be non-null: "North Park" gives
                // "NP", "Gym" gives "GY", "X" gives "X".
                if (!string.IsNullOrEmpty(ShortCode)) return ShortCode;

                var words = Name.Split(' ');

                if (words.Length > 1)
                {
                    // Each initial is the first character, or the whole word when it has one or no
                    // characters. Double spaces split into an empty word, so "A  B" gives just
                    // "A".
                    var firstInitial = words[0].Length > 1 ? words[0].Substring(0, 1) : words[0];
                    var secondInitial = words[1].Length > 1 ? words[1].Substring(0, 1) : words[1];

                    return (firstInitial + secondInitial).ToUpper();
                }

                if (Name.Length > 1)
                {
                    return Name.Substring(0, 2).ToUpper();
                }

                return Name;
            }
        }
    }
}
