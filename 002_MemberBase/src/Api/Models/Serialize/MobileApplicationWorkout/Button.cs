/*
 * Declares button values with their serialized names; they count implicitly from 0 to 3 in order,
 * with None as the default.
 */
namespace Member.Base.Api.Models.Serialize.MobileApplicationWorkout
{
    public enum Button
    {
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None, 
        [System.Runtime.Serialization.EnumMember(Value = "workouts")]
        Workouts,
        [System.Runtime.Serialization.EnumMember(Value = "media_files")]
        MediaFiles,
        [System.Runtime.Serialization.EnumMember(Value = "stopwatch")]
        Stopwatch,
    }
}
