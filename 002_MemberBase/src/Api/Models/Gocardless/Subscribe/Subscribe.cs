/*
 * Request and response shapes for a GoCardless subscribe call, serialized with Json.NET. The
 * request nests the order and mandate ids under a "gocardless" key, and the response returns the
 * purchased order or a list of errors.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Order;


namespace Member.Base.Api.Models.Gocardless.Subscribe
{
    public class Request : RequestMessage
    {
        [JsonProperty("gocardless")]
        public GocardlessHash Gocardless { get; set; }

        /// <summary>
        /// OrderId is a non-nullable long, so if it is left unset it is written as 0 rather than
        /// left out.
        /// </summary>
        public class GocardlessHash
        {

            /// <summary>
            /// Order id (required)
            /// </summary>
            [JsonProperty("order_id")]
            public long OrderId { get; set; }

            /// <summary>
            /// Mandate id (required)
            /// </summary>
            [JsonProperty("mandate_id")]
            public string MandateId { get; set; }
        }
    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// Order (optional)
        /// </summary>
        [JsonProperty("order")]
        public Purchased Order { get; set; }

        /// <summary>
        /// Errors (optional)
        /// </summary>
        [JsonProperty("errors")]
        public List<Brasalia.Core.Api.Models.Serialize.Error.Index> Errors { get; set; }
    }
}
