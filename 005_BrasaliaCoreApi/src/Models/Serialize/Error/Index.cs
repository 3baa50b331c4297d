/*
 * Models one error from the API: the name it refers to, its kind, and an options object. TypeEnum
 * maps the server's snake_case codes to members through EnumMember, which a StringEnumConverter
 * honours. None comes first, so it is the default (0) when Type is never set.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Brasalia.Core.Api.Models.Serialize.Error
{
    public class Index
    {
        /// <summary>
        /// Kept as the raw string the server sends under "on", with no mapping to any member.
        /// </summary>
        [JsonProperty("on")]
        public string On { get; set; }

        /// <summary>
        /// With StringEnumConverter, a code that no EnumMember value matches makes deserialization
        /// throw instead of falling back to None.
        /// </summary>
        [JsonProperty("type")]
        public TypeEnum Type { get; set; }

        /// <summary>
        /// OptionsHash declares no members, so every key inside "options" is dropped when reading.
        /// Only whether the object was present, non-null or null, survives.
        /// </summary>
        [JsonProperty("options")]
        public OptionsHash Options { get; set; }

        public enum TypeEnum
        {
            /// <summary>
            /// The EnumMember value, not the member name, must match the server text character for
            /// character; adding a code means adding a member with its exact wire string.
            /// </summary>
            [EnumMember(Value = "none")]
            None,

            [EnumMember(Value = "local_error_not_found")]
            LocalErrorNotFound,

            [EnumMember(Value = "is_incorrect")]
            IsIncorrect,

            [EnumMember(Value = "booking_allowed_in_sublocations_only")]
            BookingAllowedInSublocationsOnly,

            [EnumMember(Value = "is_not_billed")]
            IsNotBilled,

            [EnumMember(Value = "is_already_cancelled")]
            IsAlreadyCancelled,

            [EnumMember(Value = "is_already_refunded")]
            IsAlreadyRefunded,

            [EnumMember(Value = "is_earlier_then_tomorrow")]
            IsEarlierThenTomorrow,

            [EnumMember(Value = "conflicts")]
            Conflicts,

            [EnumMember(Value = "failed")]
            Failed,

            [EnumMember(Value = "taken")]
            Taken,

            [EnumMember(Value = "length")]
            Length,

            [EnumMember(Value = "confirmation")]
            Confirmation,

            [EnumMember(Value = "invalid")]
            Invalid,

            [EnumMember(Value = "presence")]
            Presence,

            [EnumMember(Value = "format")]
            Format,

            [EnumMember(Value = "duplicate")]
            Duplicate,

            [EnumMember(Value = "working_hours_violation")]
            WorkingHoursViolation,

            [EnumMember(Value = "spare_schedule_violation")]
            SpareScheduleViolation,

            [EnumMember(Value = "individual_appointment_requires_client")]
            IndividualAppointmentRequiresClient,

            [EnumMember(Value = "excess")]
            Excess,

            [EnumMember(Value = "numericality")]
            Numericality,

            [EnumMember(Value = "advance_time_restriction")]
            AdvanceTimeRestriction,

            [EnumMember(Value = "not_enough_credits")]
            NotEnoughCredits,

            [EnumMember(Value = "credits_cannot_used")]
            CreditsCannotUsed,

            [EnumMember(Value = "requires_action")]
            RequiresAction,

            [EnumMember(Value = "waiting_list_conflicts")]
            WaitingListConflicts,

            [EnumMember(Value = "booking_per_day_limit_exceeded")]
            BookingPerDayLimitExceeded,

            [EnumMember(Value = "booking_per_day_limit_exceeded_for_service_category")]
            BookingPerDayLimitExceededForServiceCategory,

            [EnumMember(Value = "no_active_plan")]
            NoActivePlan,

            [EnumMember(Value = "subscription_limit")]
            SubscriptionLimit
        }

        public class OptionsHash
        {
        }
    }
}
