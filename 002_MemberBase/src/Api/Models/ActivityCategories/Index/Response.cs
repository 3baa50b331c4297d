/*
 * The decoded activity-category list, mapped from the "activity_categories" array to
 * Serialize.ActivityCategory.Index items.
 */
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.ActivityCategories.Index
{
    public class Response : ResponseMessage
    {
        [JsonProperty("activity_categories")]
        public List<Serialize.ActivityCategory.Index> ActivityCategories { get; set; }
    }
}
