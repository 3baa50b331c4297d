/*
 * Diary save reply that carries only an array of typed errors, beside the inherited status fields.
 */
using Brasalia.Core.Api.Models.Serialize.Error;
using Newtonsoft.Json;
using System;

namespace Brasalia.Core.Api.Models.Diaries.Show
{
    public class Response : ResponseMessage
    {
        [JsonProperty("errors")]
        public Brasalia.Core.Api.Models.Serialize.Error.Index[] Errors { get; set; }

    }
}
