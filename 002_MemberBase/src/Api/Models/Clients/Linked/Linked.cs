/*
 * Lists linked clients paged by start and count, returning client summaries in the Index shape
 * together with a count.
 */
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Clients.Linked
{
    public class Request : RequestMessage
    {
        /// <summary>
        /// IncludeSelf is a plain bool, so leaving it unset sends false.
        /// </summary>
        [JsonProperty("include_self")]
        public bool IncludeSelf { get; set; }

        [JsonProperty("limit")]
        public LimitHash Limit { get; set; }

        public class LimitHash
        {
            /// <summary>
            /// Both paging values default to 0 when the LimitHash is created without them.
            /// </summary>
            [JsonProperty("start")]
            public long Start { get; set; }

            [JsonProperty("count")]
            public long Count { get; set; }
        }

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("clients")]
        public List<Member.Base.Api.Models.Serialize.Client.Index> Clients { get; set; }

        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
