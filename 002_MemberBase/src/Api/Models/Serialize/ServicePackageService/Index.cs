/*
 * Links a service package to one service: an Amount plus the nested Service.Index with that
 * service's fields, including its ShortName.
 */
using Newtonsoft.Json;
using System;
using Member.Base.Api.Models.Serialize.Service;

namespace Member.Base.Api.Models.Serialize.ServicePackageService
{
    public class Index
    {
        #region Public Properties

        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("amount")]
        public long Amount { get; set; }

        [JsonProperty("service")]
        public Serialize.Service.Index Service { get; set; }

        #endregion
    }
}
