/*
 * Holds one benchmark result as delivered in JSON: a score with its notes and date, the individual
 * values recorded, and the norm set they are measured against. The nullable fields stay null when
 * the key is missing or null.
 */
using System;
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.NormSet;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Benchmark
{
    public class Index
    {
        [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("notes")] public string Notes { get; set; }

        [JsonProperty("score")] public long? Score { get; set; }

        [JsonProperty("scored")] public bool? Scored { get; set; }
        
        [JsonProperty("date")] public DateTime? Date { get; set; }
        
        [JsonProperty("disabled")] public bool? Disabled { get; set; }
        
        [JsonProperty("benchmark_values")] public List<BenchmarkValue.Index> BenchmarkValues { get; set; }
        
        [JsonProperty("norm_set")] public Member.Base.Api.Models.Serialize.NormSet.Index NormSet { get; set; }
    }
}
