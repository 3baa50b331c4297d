/*
 * Unpauses installments with an empty request body and returns the package in the same Index shape
 * as the pause call.
 */
using Brasalia.Core.Api;
using Newtonsoft.Json;
using System;

namespace Member.Base.Api.Models.ClientServicePackages.UnpauseInstallments
{
    public class Request : RequestMessage
    {

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("client_service_package")]
        public Member.Base.Api.Models.Serialize.ClientServicePackage.Index ClientServicePackage { get; set; }
    }

}
