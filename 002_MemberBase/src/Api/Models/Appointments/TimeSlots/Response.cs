/*
 * The free appointment slots, decoded from the "time_slots" array as Serialize.TimeSlot.Index
 * items.
 */
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Appointments.TimeSlots
{
    public class Response : ResponseMessage
    {
        [JsonProperty("time_slots")]
        public List<Serialize.TimeSlot.Index> TimeSlots { get; set; }
    }
}
