using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Appointments.Create
{
    /// <summary>
    /// The booked appointment; when booking fails, its Errors say why.
    /// </summary>
    public class Response : ResponseMessage
    {
        [JsonProperty("appointment")]
        public AppointmentHash Appointment { get; set; }

        public class AppointmentHash
        {
            [JsonProperty("errors")]
            public List<Brasalia.Core.Api.Models.Serialize.Error.Index> Errors { get; set; }
        }
    }
}
