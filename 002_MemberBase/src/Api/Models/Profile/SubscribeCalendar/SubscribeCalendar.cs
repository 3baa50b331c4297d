using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Profile;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Profile.SubscribeCalendar
{
    /// <summary>
    /// Requests a link that calendar apps can subscribe to.
    /// </summary>
    public class Request : RequestMessage
    {
        /// <summary>
        /// Ignore errors and timestamp token constraint (optional)
        /// </summary>
        [JsonProperty("force")]
        public bool? Force { get; set; }
    }

    /// <summary>
    /// A link and errors can both be absent; check Errors before using the link.
    /// </summary>
    public class Response : ResponseMessage
    {
        /// <summary>
        /// Subscribable calendar link (optional)
        /// </summary>
        [JsonProperty("subscribable_calendar_link")]
        public string SubscribableCalendarLink { get; set; }

        /// <summary>
        /// Errors (optional)
        /// </summary>
        [JsonProperty("errors")]
        public List<Brasalia.Core.Api.Models.Serialize.Error.Index> Errors { get; set; }
    }
}
