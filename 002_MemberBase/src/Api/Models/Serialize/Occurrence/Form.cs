/*
 * Holds the full detail of one class on top of the listed fields, plus the outcome of a booking
 * action, all read from JSON through Json.NET attributes. The outcome arrives in two ways: each
 * boolean flag is bound to its own key, while each *Warning property is worked out on every read
 * from the Warnings list through HasWarning. The two are separate, so a code in Warnings does not
 * set the matching flag, and a flag does not add a code to Warnings. Fourteen flags have a warning
 * twin; the other nine, such as credits_violated or waiting_list_conflicts, can only arrive as
 * flags.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Occurrence
{
    /// <summary>
    /// One class in full, as shown on its own page and returned by a booking action. When an
    /// action is refused, the Violated flags say which rule stopped it; when it went through with
    /// remarks, Warnings lists their codes (the snake_case names of the *Warning properties
    /// without the suffix).
    /// </summary>
    public class Form : Index
    {
        [JsonProperty("service_description")] public string ServiceDescription { get; set; }
        [JsonProperty("service_logo_url")] public string ServiceLogoUrl { get; set; }
        [JsonProperty("with_room_map")] public bool WithRoomMap { get; set; }

        /// <summary>
        /// The spot the member picked on the room map, sent with the join.
        /// </summary>
        [JsonIgnore] public long? RoomMapSpotId { get; set; }

        /// <summary>
        /// Each flag is false unless the JSON carries its key as true, so an answer that leaves
        /// them all out reads as no rule broken. The key strings do not all follow the property
        /// names (credits_cannot_used, the *_violation endings), and changing one here breaks the
        /// match with the JSON.
        /// </summary>
        [JsonProperty("schedule_violated")] public bool ScheduleViolated { get; set; }
        [JsonProperty("credits_violated")] public bool CreditsViolated { get; set; }
        [JsonProperty("credits_cannot_used")] public bool CreditsCannotUsed { get; set; }
        [JsonProperty("attendees_count_violated")] public bool AttendeesCountViolated { get; set; }
        [JsonProperty("already_booked_violated")] public bool AlreadyBookedViolated { get; set; }
        [JsonProperty("time_frame_violated")] public bool TimeFrameViolated { get; set; }
        [JsonProperty("daily_booking_limit_violated")] public bool DailyBookingLimitViolated { get; set; }
        [JsonProperty("daily_booking_service_limit_violated")] public bool DailyBookingServiceLimitViolated { get; set; }
        [JsonProperty("already_cancelled")] public bool AlreadyCancelled { get; set; }
        [JsonProperty("unknown_error")] public bool UnknownError { get; set; }
        [JsonProperty("duplicated_booking_violated")] public bool DuplicatedBookingViolated { get; set; }
        [JsonProperty("already_refunded")] public bool AlreadyRefunded { get; set; }
        [JsonProperty("future_booking_limit_violated")] public bool FutureBookingLimitViolated { get; set; }
        [JsonProperty("future_booking_service_limit_violated")] public bool FutureBookingServiceLimitViolated { get; set; }
        [JsonProperty("client_age_violated")] public bool ClientAgeViolated { get; set; }
        [JsonProperty("strike_period_violated")] public bool StrikePeriodViolated { get; set; }
        [JsonProperty("spot_unavailable")] public bool SpotUnavailable { get; set; }
        [JsonProperty("wait_list_limit")] public bool WaitListLimit { get; set; }
        [JsonProperty("wait_list_not_enabled")] public bool WaitListNotEnabled { get; set; }
        [JsonProperty("class_has_already_started_violation")] public bool ClassHasAlreadyStartedViolation { get; set; }
        [JsonProperty("location_clients_limit_excess_violated")] public bool LocationClientsLimitExcessViolated { get; set; }
        [JsonProperty("location_trainers_limit_excess_violation")] public bool LocationTrainersLimitExcessViolation { get; set; }
        [JsonProperty("waiting_list_conflicts")] public bool WaitingListConflicts { get; set; }

        /// <summary>
        /// Null when the JSON has no warnings key; HasWarning treats that the same as an empty
        /// list.
        /// </summary>
        [JsonProperty("warnings")] public List<string> Warnings { get; set; }

        /// <summary>
        /// These are computed on each read rather than stored, and JsonIgnore keeps them out of
        /// what Json.NET writes or reads. The string passed must match the server's code exactly,
        /// or the property stays false.
        /// </summary>
        [JsonIgnore] public bool AlreadyBookedViolatedWarning => HasWarning("already_booked_violated");
        [JsonIgnore] public bool ScheduleViolatedWarning => HasWarning("schedule_violated");
        [JsonIgnore] public bool ClientAgeViolatedWarning => HasWarning("client_age_violated");
        [JsonIgnore] public bool DailyBookingLimitViolatedWarning => HasWarning("daily_booking_limit_violated");
        [JsonIgnore] public bool DailyBookingServiceLimitViolatedWarning => HasWarning("daily_booking_service_limit_violated");
        [JsonIgnore] public bool AlreadyCancelledWarning => HasWarning("already_cancelled");
        [JsonIgnore] public bool UnknownErrorWarning => HasWarning("unknown_error");
        [JsonIgnore] public bool DuplicatedBookingViolatedWarning => HasWarning("duplicated_booking_violated");
        [JsonIgnore] public bool FutureBookingLimitViolatedWarning => HasWarning("future_booking_limit_violated");
        [JsonIgnore] public bool FutureBookingServiceLimitViolatedWarning => HasWarning("future_booking_service_limit_violated");
        [JsonIgnore] public bool SpotUnavailableWarning => HasWarning("spot_unavailable");
        [JsonIgnore] public bool WaitListLimitWarning => HasWarning("wait_list_limit");
        [JsonIgnore] public bool LocationClientsLimitExcessViolatedWarning => HasWarning("location_clients_limit_excess_violated");
        [JsonIgnore] public bool LocationTrainersLimitExcessViolationWarning => HasWarning("location_trainers_limit_excess_violation");

        /// <summary>
        /// Looks a code up in Warnings by exact, case-sensitive string match. Example: with
        /// Warnings = ["spot_unavailable"], SpotUnavailableWarning is true and WaitListLimitWarning
        /// is false; with Warnings null, the ?. yields null and ?? turns it into false.
        /// </summary>
        private bool HasWarning(string code)
        {
            return Warnings?.Contains(code) ?? false;
        }
    }
}
