/*
 * Maps the detailed form of one service from the API's JSON. It has the same fields and JSON names
 * as Service.Index but no ShortName, so code that needs the abbreviation must use Index.
 */
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Service
{
    public class Show
    {
        #region Public Properties

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("group_size")]
        public long GroupSize { get; set; }

        /// <summary>
        /// The duration comes as two whole-number fields, hours and minutes, not as a single value.
        /// </summary>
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

        /// <summary>
        /// Starred stays false when the JSON omits it.
        /// </summary>
        [JsonProperty("starred")]
        public bool Starred { get; set; }
        #endregion
    }
}
