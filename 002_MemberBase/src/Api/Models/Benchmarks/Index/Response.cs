/*
 * Holds the benchmark list decoded from the "benchmarks" array as Serialize.Benchmark.Index items.
 */
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Benchmarks.Index
{
    public class Response : ResponseMessage
    {
        [JsonProperty("benchmarks")]
        public List<Serialize.Benchmark.Index> Benchmarks { get; set; }
    }
}
