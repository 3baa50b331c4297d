/*
 * Shapes the diary listing reply as a list of diary summaries plus a count, beside the transport
 * fields inherited from ResponseMessage.
 */
using Brasalia.Core.Api.Models.Serialize.Diary;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brasalia.Core.Api.Models.Diaries.Index
{
    public class Response : ResponseMessage
    {
        [JsonProperty("diaries")]
        public List<Brasalia.Core.Api.Models.Serialize.Diary.Index> Diaries { get; set; }

        /// <summary>
        /// Count is read as its own key, and nothing here ties it to the length of Diaries.
        /// </summary>
        [JsonProperty("count")]
        public long Count { get; set; }
    }
}
