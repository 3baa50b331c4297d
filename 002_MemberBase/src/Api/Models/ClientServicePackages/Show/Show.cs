/*
 * Fetches a single client service package: the request body is empty and the response returns the
 * package in its Show shape, unlike the Index shape used by the pause calls.
 */
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.ClientServicePackage;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.ClientServicePackages.Show
{
    public class Request : RequestMessage
    {

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("client_service_package")]
        public Member.Base.Api.Models.Serialize.ClientServicePackage.Show ClientServicePackage { get; set; }
    }
}
