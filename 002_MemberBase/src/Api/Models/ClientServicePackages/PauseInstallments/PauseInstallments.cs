/*
 * Models pausing a client service package's installments: the request sends a start date and a
 * duration, and the response returns the package in its list-item shape.
 */
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.ClientServicePackage;
using Newtonsoft.Json;
using System;

namespace Member.Base.Api.Models.ClientServicePackages.PauseInstallments
{
    public class Request : RequestMessage
    {
        [JsonProperty("pause")]
        public PauseHash Pause { get; set; }

        public class PauseHash
        {
            [JsonProperty("since")]
            public DateTime Since { get; set; }

            /// <summary>
            /// No unit is stated for Duration here; Since and Duration default to DateTime.MinValue
            /// and 0 if never set.
            /// </summary>
            [JsonProperty("duration")]
            public long Duration { get; set; }
        }
    }

    public class Response : ResponseMessage
    {
        [JsonProperty("client_service_package")]
        public Member.Base.Api.Models.Serialize.ClientServicePackage.Index ClientServicePackage { get; set; }
    }
}
