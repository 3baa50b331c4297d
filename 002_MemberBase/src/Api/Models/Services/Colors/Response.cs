/*
 * Response listing service colors, with a count carried as its own field beside the list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Services.Colors
{
    public class Response : Brasalia.Core.Api.ResponseMessage
    {
        [JsonProperty("colors")]
        public List<Serialize.Service.Color> Colors { get; set; }

        [JsonProperty("count")]
        public Int64 Count { get; set; }

    }
}
