/*
 * Carries a benchmark update. The request nests one BenchmarkHash holding the user, date, notes,
 * score fields, set and a list of per-value entries. The response returns only an error list under
 * the same "benchmark" key. Both sides go through Newtonsoft.Json using the attribute names.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Benchmark;
using Member.Base.Api.Models.Serialize.BenchmarkValue;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Benchmarks.Update
{
    public class Request : RequestMessage
    {
        [JsonProperty("benchmark")]
        public BenchmarkHash Benchmark { get; set; }

        public class BenchmarkHash
        {
            [JsonProperty("user_id")]
            public long UserId { get; set; }

            /// <summary>
            /// Date, Scored, Score, SetId and Disabled are non-nullable, so a hash built without
            /// them still sends DateTime.MinValue, false, 0, 0 and false rather than leaving them
            /// out.
            /// </summary>
            [JsonProperty("date")]
            public DateTime Date { get; set; }

            [JsonProperty("notes")]
            public string Notes { get; set; }

            [JsonProperty("scored")]
            public bool Scored { get; set; }

            [JsonProperty("score")]
            public long Score { get; set; }

            [JsonProperty("set_id")]
            public long SetId { get; set; }

            [JsonProperty("disabled")]
            public bool Disabled { get; set; }

            /// <summary>
            /// Each entry uses the BenchmarkValue Index shape; a null list is written as null and
            /// an empty one as [].
            /// </summary>
            [JsonProperty("benchmark_values")]
            public List<Member.Base.Api.Models.Serialize.BenchmarkValue.Index> BenchmarkValues { get; set; }
        }
    }

    public class Response : ResponseMessage
    {
        [JsonProperty("benchmark")]
        public BenchmarkHash Benchmark { get; set; }

        /// <summary>
        /// This BenchmarkHash is a separate nested type from the request's and holds nothing but
        /// Errors.
        /// </summary>
        public class BenchmarkHash
        {
            [JsonProperty("errors")]
            public List<Brasalia.Core.Api.Models.Serialize.Error.Index> Errors { get; set; }
        }
    }
}
