/*
 * Declares enums for mobile application sections, buttons and areas, each member mapped to a
 * lowercase wire name through EnumMember. None of the members has an explicit number, so each enum
 * counts from 0 in declaration order, and None comes first as the default value.
 */
namespace Member.Base.Api.Models.Serialize.MobileApplicationSection
{
    public enum AreaSection
    {
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None,
        [System.Runtime.Serialization.EnumMember(Value = "stopwatch")]
        Stopwatch,
        [System.Runtime.Serialization.EnumMember(Value = "workouts")]
        Workouts,
        [System.Runtime.Serialization.EnumMember(Value = "media_files")]
        MediaFiles,
    }

    /// <summary>
    /// This Button is a separate type from the Button in MobileApplicationWorkout and has different
    /// members, so the namespace decides which one a reference means.
    /// </summary>
    public enum Button
    {
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None,
        [System.Runtime.Serialization.EnumMember(Value = "left_button")]
        LeftButton,
        [System.Runtime.Serialization.EnumMember(Value = "right_button")]
        RightButton,
        [System.Runtime.Serialization.EnumMember(Value = "navigation")]
        Navigation,
    }

    /// <summary>
    /// Values are implicit, so inserting a member shifts every later one; MyBookings is currently 7
    /// (None 0 up to MyBookings 7).
    /// </summary>
    public enum Section
    {
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None,
        [System.Runtime.Serialization.EnumMember(Value = "timetable")]
        Timetable,
        [System.Runtime.Serialization.EnumMember(Value = "trainers")]
        Trainers,
        [System.Runtime.Serialization.EnumMember(Value = "classes")]
        Classes,
        [System.Runtime.Serialization.EnumMember(Value = "products")]
        Products,
        [System.Runtime.Serialization.EnumMember(Value = "my_development")]
        MyDevelopment,
        [System.Runtime.Serialization.EnumMember(Value = "home")]
        Home,
        [System.Runtime.Serialization.EnumMember(Value = "my_bookings")]
        MyBookings,
    }
}
