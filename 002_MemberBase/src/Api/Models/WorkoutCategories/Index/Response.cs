/*
 * Reply for the workout category list: the categories under the data key and a count read from the
 * count key. That count is filled separately, not from the length of the data list.
 */
using System.Collections.Generic;
using Brasalia.Core.Api;
using Member.Base.Api.Models.Serialize.WorkoutCategory;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.WorkoutCategories.Index
{
    public class Response : ResponseMessage
    {
        #region Properties

        [JsonProperty("data")] public List<Serialize.WorkoutCategory.Index> Data { get; set; }
        [JsonProperty("count")] public long Count { get; set; }

        #endregion
    }
}
