/*
 * Creates a communication. The request nests a subject, a body, an optional delivery time and the
 * target user ids. The response returns the created communication in its Show shape, alongside a
 * list of errors.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Communication;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Communications.Create
{
    public class Request : RequestMessage
    {
        [JsonProperty("communication")]
        public CommunicationHash Communication { get; set; }

        public class CommunicationHash
        {
            [JsonProperty("subject")]
            public string Subject { get; set; }

            [JsonProperty("body")]
            public string Body { get; set; }

            /// <summary>
            /// DeliverAt is nullable, so it may be left unset; with default settings it is then
            /// written as an explicit null.
            /// </summary>
            [JsonProperty("deliver_at")]
            public DateTime? DeliverAt { get; set; }

            /// <summary>
            /// A null UserIds list is written as null and an empty one as [].
            /// </summary>
            [JsonProperty("user_ids")]
            public List<long> UserIds { get; set; }
        }
    }

    public class Response : ResponseMessage
    {
        [JsonProperty("communication")]
        public Member.Base.Api.Models.Serialize.Communication.Show Communication { get; set; }

        [JsonProperty("errors")]
        public List<Brasalia.Core.Api.Models.Serialize.Error.Index> Errors { get; set; }
    }
}
