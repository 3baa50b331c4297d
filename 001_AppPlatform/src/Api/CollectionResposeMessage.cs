/*
 * Extends ResponseMessage with a typed list of results, serialized under the JSON key "items".
 */
using System.Collections.Generic;

using Newtonsoft.Json;

using Brasalia.Core.Api;


namespace App.Platform.Api {
    public class CollectionResposeMessage<T> : ResponseMessage {
        [JsonProperty("items")]
        public List<T>   Items { get; set; }
    }
}
