/*
 * Fetches one directory with an empty request and returns it under "directory" in the same core
 * Show shape used by the directory list.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Directories.Show
{
    public class Request : RequestMessage
    {

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("directory")]
        public Brasalia.Core.Api.Models.Serialize.Directory.Show Directory { get; set; }
    }
}
