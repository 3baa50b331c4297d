using Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.MobileApplicationButton
{
    /// <summary>
    /// A configurable button of the app: Button says where it sits (home page left or right, or a
    /// navigation tab ordered by Position), Section and AreaSection what it opens.
    /// </summary>
    public class Index
    {
        [JsonProperty("button")]
        public MobileApplicationSection.Button Button { get; set; }

        [JsonProperty("section")]
        public Section Section { get; set; }

        [JsonProperty("area_section")]
        public AreaSection? AreaSection { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("button_icon_url")]
        public string ButtonIconUrl { get; set; }

        [JsonProperty("position")]
        public long Position { get; set; }

        /// <summary>
        /// The category made current when the button is used; null leaves no category chosen.
        /// </summary>
        [JsonProperty("service_category")]
        public ServiceCategory.Index ServiceCategory { get; set; }
    }
}
