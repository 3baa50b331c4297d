/*
 * Holds a location's directory page: contact details, image and schedule links, its service
 * category and its opening hours. These come from the ServiceCategory and DirectoryOpeningHours
 * models. Location.Index embeds this whole object and stores it in SQLite as a text blob.
 */
using Brasalia.Core.Api.Models.Serialize.DirectoryOpeningHours;
using Brasalia.Core.Api.Models.Serialize.ServiceCategory;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brasalia.Core.Api.Models.Serialize.Directory
{
    public class Show
    {
        /// <summary>
        /// Non-nullable ids read as 0 when the key is absent.
        /// </summary>
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("location_id")]
        public long LocationId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("image_url")]
        public string ImageUrl { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("postcode")]
        public string Postcode { get; set; }

        [JsonProperty("phone_no")]
        public string PhoneNo { get; set; }

        /// <summary>
        /// A missing cover_image_urls key leaves this list null, not empty.
        /// </summary>
        [JsonProperty("cover_image_urls")]
        public List<string> CoverImageUrls { get; set; }

        [JsonProperty("schedule_pdf_url")]
        public string SchedulePdfUrl { get; set; }

        /// <summary>
        /// Nullable, so an absent or null value stays unset. LinkToScheduleEnabled below is a plain
        /// bool: a missing key gives false, and an explicit JSON null makes Newtonsoft.Json throw.
        /// </summary>
        [JsonProperty("link_to_pdf_enabled")]
        public bool? LinkToPdfEnabled { get; set; }

        [JsonProperty("service_category")]
        public Brasalia.Core.Api.Models.Serialize.ServiceCategory.Index ServiceCategory { get; set; }

        [JsonProperty("link_to_schedule_enabled")]
        public bool LinkToScheduleEnabled { get; set; }

        [JsonProperty("opening_hours")]
        public List<Brasalia.Core.Api.Models.Serialize.DirectoryOpeningHours.Index> OpeningHours { get; set; }
    }
}
