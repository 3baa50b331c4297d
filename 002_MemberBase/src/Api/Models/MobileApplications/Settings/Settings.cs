/*
 * Message pair for fetching mobile application settings. The request adds no fields beyond its
 * base message, and the response returns four lists read from the JSON keys buttons,
 * custom_buttons, sections and workouts.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.MobileApplicationButton;
using Member.Base.Api.Models.Serialize.MobileApplicationSection;
using Member.Base.Api.Models.Serialize.MobileApplicationWorkout;

namespace Member.Base.Api.Models.MobileApplications.Settings
{
    public class Request : RequestMessage
    {
    }

    public class Response : ResponseMessage
    {
        [JsonProperty("buttons")]
        public List<Member.Base.Api.Models.Serialize.MobileApplicationButton.Index> Buttons { get; set; }

        /// <summary>
        /// Uses the same button element type as Buttons, so both lists deserialize through one
        /// shape and differ only by their JSON key.
        /// </summary>
        [JsonProperty("custom_buttons")]
        public List<Member.Base.Api.Models.Serialize.MobileApplicationButton.Index> CustomButtons { get; set; }

        [JsonProperty("sections")]
        public List<Member.Base.Api.Models.Serialize.MobileApplicationSection.Index> Sections { get; set; }

        [JsonProperty("workouts")]
        public List<Member.Base.Api.Models.Serialize.MobileApplicationWorkout.Index> Workouts { get; set; }
    }
}
