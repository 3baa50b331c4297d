using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Appointments.TimeSlots
{
    /// <summary>
    /// Asks for the free appointment slots between Since and Till, either of one trainer activity
    /// or of a service at a location.
    /// </summary>
    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("trainer_activity_id")]
        public long? TrainerActivityId { get; set; }

        [JsonProperty("service_id")]
        public long? ServiceId { get; set; }

        [JsonProperty("location_id")]
        public long? LocationId { get; set; }

        [JsonProperty("since")]
        public DateTime Since { get; set; }

        [JsonProperty("till")]
        public DateTime Till { get; set; }

        [JsonProperty("client_id")]
        public long? ClientId { get; set; }
    }
}
