using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Appointments.Create
{
    /// <summary>
    /// Books an appointment with a trainer activity for the given clients.
    /// </summary>
    public class Request : Brasalia.Core.Api.RequestMessage
    {
        [JsonProperty("appointment")]
        public AppointmentHash Appointment { get; set; }

        public class AppointmentHash
        {
            [JsonProperty("client_ids")]
            public List<long> ClientIds { get; set; }

            [JsonProperty("trainer_activity_id")]
            public long TrainerActivityId { get; set; }

            [JsonProperty("reccurrence_attributes")]
            public ReccurrenceAttributesHash ReccurrenceAttributes { get; set; }

            /// <summary>
            /// When the appointment starts (UTC) and how it repeats; Single books it once.
            /// </summary>
            public class ReccurrenceAttributesHash
            {
                public enum TemplateEnum
                {
                    [EnumMember(Value = "none")] None,
                    [EnumMember(Value = "single")] Single
                }

                [JsonProperty("template")]
                public TemplateEnum Template { get; set; }

                [JsonProperty("starts_at")]
                public DateTime StartsAt { get; set; }
            }
        }
    }
}
