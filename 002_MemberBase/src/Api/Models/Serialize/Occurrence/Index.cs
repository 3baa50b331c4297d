using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Occurrence
{
    /// <summary>
    /// One scheduled class as listed, with the booking state of the client it was asked for.
    /// </summary>
    public class Index : IOccurrence
    {
        [JsonProperty("id")] public long Id { get; set; }
        [JsonProperty("occurs_at")] public DateTime OccursAt { get; set; }
        [JsonProperty("duration")] public TimeSpan Duration { get; set; }
        [JsonProperty("service_id")] public long ServiceId { get; set; }
        [JsonProperty("service_category_id")] public long ServiceCategoryId { get; set; }
        [JsonProperty("service_title")] public string ServiceTitle { get; set; }
        [JsonProperty("service_group_size")] public long ServiceGroupSize { get; set; }
        [JsonProperty("attended_clients_count")] public long AttendedClientsCount { get; set; }
        [JsonProperty("location_name")] public string LocationName { get; set; }
        [JsonProperty("sub_location_name")] public string SubLocationName { get; set; }
        [JsonProperty("trainer_name")] public string TrainerName { get; set; }
        [JsonProperty("is_joined")] public bool IsJoined { get; set; }
        [JsonProperty("is_requested")] public bool IsRequested { get; set; }
        [JsonProperty("is_waiting")] public bool IsWaiting { get; set; }
        [JsonProperty("position_on_waiting_list")] public long PositionOnWaitingList { get; set; }
        [JsonProperty("is_past")] public bool IsPast { get; set; }
        [JsonProperty("is_readonly")] public bool IsReadonly { get; set; }
        [JsonProperty("show_free_spaces")] public bool ShowFreeSpaces { get; set; }

        /// <summary>
        /// What the client may do now, the one to offer first.
        /// </summary>
        [JsonProperty("actions")] public List<Action> Actions { get; set; }

        [JsonProperty("restrict_to_book_in_advance_time_in_hours")] public long? RestrictToBookInAdvanceTimeInHours { get; set; }
        [JsonProperty("seconds_until_booking_open")] public int? SecondsUntilBookingOpen { get; set; }

        /// <summary>
        /// The location, with the sub-location in brackets when it has another name.
        /// </summary>
        [JsonIgnore]
        public string Place => LocationName == SubLocationName ? LocationName : $"{LocationName} ({SubLocationName})";
    }
}
