/*
 * Reply for the workout list: the workouts under the workouts key and a count value that is
 * deserialized apart from the list's length.
 */
using System.Collections.Generic;
using Brasalia.Core.Api;
using Member.Base.Api.Models.Serialize.Workout;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Workouts.Index
{
    public class Response : ResponseMessage
    {
        #region Properties

        [JsonProperty("workouts")] public List<Serialize.Workout.Index> Workouts { get; set; }
        [JsonProperty("count")] public long Count { get; set; }

        #endregion
    }
}
