/*
 * Maps a service entry from the API's JSON and derives ShortName, a label of at most three
 * characters, from ServiceTitle. The other properties are plain data with no logic.
 */
using Newtonsoft.Json;
using System;
using System.Linq;

namespace Member.Base.Api.Models.Serialize.Service
{
    public class Index
    {
        #region Public Properties

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("group_size")]
        public long GroupSize { get; set; }

        [JsonProperty("duration_in_hours")]
        public long DurationInHours { get; set; }

        [JsonProperty("duration_in_minutes")]
        public long DurationInMinutes { get; set; }

        [JsonProperty("declaration")]
        public string Declaration { get; set; }

        [JsonProperty("logo_url")]
        public string LogoUrl { get; set; }

        [JsonProperty("service_image_url")]
        public string ServiceImageUrl { get; set; }

        [JsonProperty("video_url")]
        public string VideoUrl { get; set; }

        [JsonProperty("service_title")]
        public string ServiceTitle { get; set; }

        [JsonProperty("starred")]
        public bool Starred { get; set; }

        /// <summary>
        /// A null or blank title gives an empty string. A title of several words gives the
        /// upper-cased first letters of its first three words. A single word gives its own capitals
        /// when it has two or more, and otherwise its first character.
        /// </summary>
        public string ShortName
        {
            get
            {
                var title = ServiceTitle?.Trim();
                if (string.IsNullOrEmpty(title))
                {
                    return string.Empty;
                }
                // The split runs on the untrimmed title, but RemoveEmptyEntries drops the blanks
                // left by leading, trailing or repeated spaces. For example, "  open gym day x"
                // gives OGD. Only spaces split words, not tabs.
                if (ServiceTitle.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries) is var split && split.Length > 1)
                {
                    return new string(
                        split
                           .Take(3)
                           .Select(x => Char.ToUpper(x[0]))
                           .ToArray()
                    );
                }

                // "CrossFit" has the capitals C and F, so it gives CF. "yoga" has none, and "Yoga"
                // has only one, so both fall back to the first character, in its own case: y and
                // Y.
                var upper = title.ToCharArray().Where(Char.IsUpper).Take(3).ToArray();
                return upper.Length > 1 ? new string(upper) : title[0].ToString();
            }
        }
        #endregion
    }
}
