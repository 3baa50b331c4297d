/*
 * Request adds no fields of its own; the response wraps one package detail under
 * "service_package".
 */
using Newtonsoft.Json;

namespace Member.Base.Api.Models.ServicePackages.Show
{
    public class Request : Brasalia.Core.Api.RequestMessage
    {
    }

    public class Response : Brasalia.Core.Api.ResponseMessage
    {
        [JsonProperty("service_package")]
        public Serialize.ServicePackage.Show ServicePackage { get; set; }
    }
}
