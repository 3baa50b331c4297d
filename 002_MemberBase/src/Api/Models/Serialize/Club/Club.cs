/*
 * Groups four club shapes read from JSON. A short form holds the id, name, image and time zone,
 * and a lookup form adds a title and description. The settings hold the locale, booking interval,
 * social links, strike lists, access control flag and wallet options. Each class only maps keys to
 * properties, except that two cover image fields fall back to fixed strings.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.Club
{
    public class Auth
    {
        [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("name")] public string Name { get; set; }

        [JsonProperty("image_url")] public string ImageUrl { get; set; }

        /// <summary>
        /// Kept as the raw string from the server; nothing here converts it to a time zone object.
        /// </summary>
        [JsonProperty("time_zone")] public string TimeZone { get; set; }
    }

    public class Lookup
    {
        [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("title")] public string Title { get; set; }

        [JsonProperty("description")] public string Description { get; set; }

        [JsonProperty("image_url")] public string ImageUrl { get; set; }
    }

    public class Settings
    {
        [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("locale")] public string Locale { get; set; }

        [JsonProperty("booking_minutes_interval")]
        public long BookingMinutesInterval { get; set; }

        [JsonProperty("facebook_url")] public string FacebookUrl { get; set; }

        [JsonProperty("twitter_url")] public string TwitterUrl { get; set; }

        [JsonProperty("instagram_url")] public string InstagramUrl { get; set; }

        /// <summary>
        /// DefaultValueHandling.Populate sets these two URLs to the placeholder strings when the
        /// JSON omits the key, so a missing cover image still yields a non-empty value.
        /// </summary>
        [DefaultValue("member_cover_image_placeholder")]
        [JsonProperty("client_default_cover_wall_url", DefaultValueHandling = DefaultValueHandling.Populate)]
        public string ClientDefaultCoverWallUrl { get; set; }

        [DefaultValue("trainer_cover_image_placeholder")]
        [JsonProperty("trainer_default_cover_wall_url", DefaultValueHandling = DefaultValueHandling.Populate)]
        public string TrainerDefaultCoverWallUrl { get; set; }

        /// <summary>
        /// These id lists arrive as strings, not numbers, so any comparison with numeric ids needs
        /// a conversion.
        /// </summary>
        [JsonProperty("strike_service_category_ids")]
        public System.Collections.Generic.List<string> StrikeServiceCategoryIds { get; set; }

        [JsonProperty("strike_service_ids")]
        public System.Collections.Generic.List<string> StrikeServiceIds { get; set; }
        
        [JsonProperty("other_locales")]
        public System.Collections.Generic.List<string> OtherLocales { get; set; }
        
        [JsonProperty("access_control_enabled")]
        public bool AccessControlEnabled { get; set; }

        [JsonProperty("wallet_settings")]
        public WalletSettings WalletSettings { get; set; }
    }

    public class WalletSettings
    {
        [JsonProperty("wallet_enabled")]
        public bool WalletEnabled { get; set; }
        
        [JsonProperty("wallet_name")]
        public string WalletName { get; set; }
        
        /// <summary>
        /// The expiry is a count read together with the unit string in
        /// WalletBalanceExpiryAfterUnit; nothing here validates either value.
        /// </summary>
        [JsonProperty("wallet_balance_expiry_after")]
        public int WalletBalanceExpiryAfter { get; set; }
        
        [JsonProperty("wallet_balance_expiry_after_unit")]
        public string WalletBalanceExpiryAfterUnit { get; set; }
        
        [JsonProperty("wallet_minimum_activate_balance")]
        public int WalletMinimumActivateBalance { get; set; }
    }
}
