/*
 * Lists the diary categories with their exact wire strings, spaces included, which the EnumMember
 * attributes map to each member.
 */
using System.Runtime.Serialization;

namespace Brasalia.Core.Api.Models.Serialize.Diary
{
    public enum DiaryCategory
    {
        [EnumMember(Value = "none")]
        None,

        [EnumMember(Value = "Food Diary")]
        FoodDiary,

        [EnumMember(Value = "General")]
        General,

        [EnumMember(Value = "Activity")]
        Activity,

        [EnumMember(Value = "Exercise Record")]
        ExerciseRecord
    }
}
