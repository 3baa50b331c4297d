/*
 * Message pair for joining an occurrence. The request sends the client id and, when a spot is
 * picked, the room map spot and seat map version. The response may return the occurrence in its
 * Form shape.
 */
using System;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Occurrence;


namespace Member.Base.Api.Models.Occurrences.Join
{
    /// <summary>
    /// Only ClientId is marked required. RoomMapSpotId and LockVersion are nullable and optional,
    /// so a join can be sent without naming a spot.
    /// </summary>
    public class Request : RequestMessage
    {
        /// <summary>
        /// Client (required)
        /// </summary>
        [JsonProperty("client_id")]
        public long? ClientId { get; set; }

        /// <summary>
        /// RoomMapSpotId (optional)
        /// </summary>
        [JsonProperty("room_map_spot_id")]
        public long? RoomMapSpotId { get; set; }

        /// <summary>
        /// Seat Map Version (optional)
        /// </summary>
        [JsonProperty("lock_version")]
        public long? LockVersion { get; set; }
    }

    public class Response : ResponseMessage
    {
        /// <summary>
        /// Occurrence (optional)
        /// </summary>
        [JsonProperty("occurrence")]
        public Member.Base.Api.Models.Serialize.Occurrence.Form Occurrence { get; set; }
    }
}
