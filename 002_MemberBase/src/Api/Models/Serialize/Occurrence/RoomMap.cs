using System.Collections.Generic;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Occurrence
{
    /// <summary>
    /// The room of a class as a map of spots to pick from before joining.
    /// </summary>
    public class RoomMap
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        /// <summary>
        /// The spots of the room; the member picks a free one before joining.
        /// </summary>
        [JsonProperty("spots")]
        public List<Spot> Spots { get; set; }

        public class Spot
        {
            [JsonProperty("id")]
            public long Id { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("available")]
            public bool Available { get; set; }
        }
    }
}
