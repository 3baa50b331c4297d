/*
 * Holds a single value inside a benchmark, linked to its norm by NormId, with a score, a scored
 * flag and an optional set of choice labels.
 */
using System;
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.ServicePackage;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.BenchmarkValue
{
    public class Index
    {
        [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("norm_id")] public long? NormId { get; set; }
        
        [JsonProperty("score")] public long? Score { get; set; }
        
        [JsonProperty("scored")] public bool? Scored { get; set; }
        
        [JsonProperty("value")] public long? Value { get; set; }
        
        [JsonProperty("options")] public OptionsHash Options { get; set; }
        
        /// <summary>
        /// Wraps the "options" object; Choices stays null when no choices are sent.
        /// </summary>
        public class OptionsHash
        {
            [JsonProperty("choices")]
            public List<String> Choices { get; set; }
        }
    }
}
