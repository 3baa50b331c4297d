/*
 * Lists confirmations: the request body is empty, and the response returns confirmation summaries
 * under "confirmations" with no count or paging fields.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Confirmation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Confirmations.Index
{
    public class Request : RequestMessage
    {

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("confirmations")]
        public List<Member.Base.Api.Models.Serialize.Confirmation.Index> Confirmations { get; set; }
    }
}
