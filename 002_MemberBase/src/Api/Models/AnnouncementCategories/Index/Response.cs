/*
 * Holds the announcement-category list decoded from the "announcement_categories" array as
 * Serialize.AnnouncementCategory.Index items.
 */
using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.AnnouncementCategories.Index
{
    public class Response : ResponseMessage
    {
        [JsonProperty("announcement_categories")]
        public List<Serialize.AnnouncementCategory.Index> AnnouncementCategories { get; set; }
    }
}
