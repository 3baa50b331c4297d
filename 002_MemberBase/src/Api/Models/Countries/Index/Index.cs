/*
 * Reads the country list: the request is empty and the response returns Country entries under
 * "countries", with no paging or count.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Countries.Index
{
    public class Request : RequestMessage
    {

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("countries")]
        public List<Country> Countries { get; set; }
    }
}
