using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Benchmarks.Create
{
    /// <summary>
    /// Creates a benchmark record; the body has the same shape as an update's.
    /// </summary>
    public class Request : RequestMessage
    {
        [JsonProperty("benchmark")]
        public Update.Request.BenchmarkHash Benchmark { get; set; }
    }

    /// <summary>
    /// As for an update, errors come nested in the benchmark object.
    /// </summary>
    public class Response : ResponseMessage
    {
        [JsonProperty("benchmark")]
        public Update.Response.BenchmarkHash Benchmark { get; set; }
    }
}
