using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.FeedItem
{
    /// <summary>
    /// One entry of the club's activity feed.
    /// </summary>
    public class Index
    {
        [JsonProperty("id")]
        public long Id { get; set; }
    }
}
