/*
 * Returns the content provider product types as an array of the category filter's TypeEnum,
 * brought in by the static using, from a request with no fields.
 */
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Newtonsoft.Json;
using System;
using static Member.Base.Api.Models.ContentProviderCategories.Index.Request.UnifiedFiltersHash;

namespace Member.Base.Api.Models.ContentProviderProductTypes.Index
{
    public class Request : RequestMessage
    {

    }

    public class Response : ResponseMessage
    {
        [JsonProperty("product_types")]
        public TypeEnum[] ProductTypes { get; set; }

    }
}
