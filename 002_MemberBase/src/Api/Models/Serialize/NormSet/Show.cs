using System.Collections.Generic;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.NormSet
{
    /// <summary>
    /// A single norm set, as shown on its own or inside a confirmation.
    /// </summary>
    public class Show
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// The questions of the set; one answered by picking has its choices in Options.
        /// </summary>
        [JsonProperty("norms")]
        public List<Norm> Norms { get; set; }

        public class Norm
        {
            [JsonProperty("id")]
            public long Id { get; set; }

            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("options")]
            public BenchmarkValue.Index.OptionsHash Options { get; set; }
        }
    }
}
