using System.Collections.Generic;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.MobileApplicationSection
{
    /// <summary>
    /// Club settings for one section of the app: its title and the service categories it shows.
    /// </summary>
    public class Index
    {
        [JsonProperty("section")]
        public Section Section { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("service_categories")]
        public List<ServiceCategory.Index> ServiceCategories { get; set; }
    }
}
