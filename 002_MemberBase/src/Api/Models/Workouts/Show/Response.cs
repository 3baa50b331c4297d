/*
 * Reply for a single workout, carrying its detailed Show model under the workout key.
 */
using Brasalia.Core.Api;
using Member.Base.Api.Models.Serialize.Workout;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Workouts.Show
{
    public class Response : ResponseMessage
    {
        [JsonProperty("workout")] public Serialize.Workout.Show Workout { get; set; }
    }
}
