/*
 * Activity category record that Json.NET fills from the API and SQLite-net stores in the
 * ActivityCategory_Index table, keyed by Id. It also computes a short display label from Name,
 * which is not stored.
 */
using System;
using System.Linq;
using SQLite;
using Newtonsoft.Json;



namespace Member.Base.Api.Models.Serialize.ActivityCategory
{
    [Table("ActivityCategory_Index")]
    public class Index
    {
        /// <summary>
        /// ID
        /// </summary>
        [PrimaryKey]
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Logo url
        /// </summary>
        [JsonProperty("logo_url")]
        public string LogoUrl { get; set; }

        /// <summary>
        /// Schedule header cell color
        /// </summary>
        [JsonProperty("schedule_color_header")]
        public string ScheduleColorHeader { get; set; }

        /// <summary>
        /// Schedule header cell text color
        /// </summary>
        [JsonProperty("schedule_color_header_text")]
        public string ScheduleColorHeaderText { get; set; }

        /// <summary>
        /// Default body cell color
        /// </summary>
        [JsonProperty("schedule_color_body")]
        public string ScheduleColorBody { get; set; }

        /// <summary>
        /// Body cell text color
        /// </summary>
        [JsonProperty("schedule_color_body_text")]
        public string ScheduleColorBodyText { get; set; }

        /// <summary>
        /// Enabled ActivityCategory-level scheduler color configuration
        /// </summary>
        [JsonProperty("use_activity_schedule_colors")]
        public string UseActivityScheduleColors { get; set; }


        /// <summary>
        /// [Ignore] keeps this computed label out of the SQLite table, so it is worked out again on
        /// each read.
        /// </summary>
        [Ignore]
        public string ShortName
        {
            get
            {
                // The name is trimmed first so that surrounding spaces do not count toward the
                // length. A null Name becomes null here and is caught by the empty check.
                var name = Name?.Trim();

                if (string.IsNullOrEmpty(name))
                {
                    return string.Empty;
                }
                else if (name.Length <= 9)
                {
                    // A name of 9 characters or fewer is returned whole in upper case, for example
                    // "Yoga" becomes "YOGA".
                    return name.ToUpper();
                }
                else
                {
                    // Splits the untrimmed Name on spaces and drops empty entries, so leading,
                    // trailing or repeated spaces give no empty parts.
                    var parts = this.Name.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    if (parts.Length > 1)
                    {
                        // Several words give the upper-cased initials of the first three at most,
                        // for example "Strength and Conditioning Class" becomes "SAC".
                        return new string(parts.Take(3).Select(x => char.ToUpper(x[0])).ToArray());
                    }
                    else
                    {
                        // A single long word falls back to its capital letters, up to three, for
                        // example "BodyPumpXtreme" becomes "BPX".
                        var caps = name.ToCharArray().Where(char.IsUpper).Take(3).ToArray();

                        if (caps.Length > 1)
                        {
                            return new string(caps);
                        }
                        else
                        {
                            // With one capital or none, only the first character is returned, and
                            // it is not upper-cased, for example "stretching" becomes "s".
                            return name[0].ToString();
                        }
                    }
                }
            }
        }
    }
}
