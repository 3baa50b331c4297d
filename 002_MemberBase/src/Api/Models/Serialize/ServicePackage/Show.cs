/*
 * Maps the detailed form of one service package from the API's JSON. It adds expiry and booking
 * limits to the list fields and nests each included service in full. IsFree is computed from the
 * subscription flag and the two prices. [Ignore] keeps IsFree out of any SQLite mapping of this
 * class, so it is always derived and never stored.
 */
using App.Platform.Api.Fields;
using Member.Base.Api.Models.Serialize.UserVisibility;
using Newtonsoft.Json;
using SQLite;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Member.Base.Api.Models.Serialize.ServicePackageService;

namespace Member.Base.Api.Models.Serialize.ServicePackage
{
	public class Show
	{
		#region Public Properties

		[JsonProperty("id"                          )] public long              Id                      { get; set; }
		[JsonProperty("name"                        )] public string            Name                    { get; set; }
		[JsonProperty("description"                 )] public string            Description             { get; set; }
		[JsonProperty("logo_url"                    )] public string            LogoUrl                 { get; set; }
		[JsonProperty("service_package_image_url"   )] public string            ServicePackageImageUrl  { get; set; }
		[JsonProperty("video"                       )] public VideoHash         Video                   { get; set; }
		[JsonProperty("price"                       )] public Money             Price                   { get; set; }
		[JsonProperty("custom_price"                )] public Money             CustomPrice             { get; set; }
		/// <summary>
		/// Single, Expirable and Disabled default to false when the JSON leaves them out.
		/// </summary>
		[JsonProperty("single"                      )] public bool              Single                  { get; set; }
		[JsonProperty("expirable"                   )] public bool              Expirable               { get; set; }
		/// <summary>
		/// Nullable, so an absent or null expires_period_type stays null rather than None. The
		/// EnumMember values give the lowercase strings used when enums are converted by name.
		/// </summary>
		[JsonProperty("expires_period_type"         )] public ExpiresPeriodTypeEnum? ExpiresPeriodType       { get; set; }
		/// <summary>
		/// ExpiresIn, ExpiresEndsIn and BookingsLimit are each null when the API sends no value.
		/// </summary>
		[JsonProperty("expires_in"                  )] public long?             ExpiresIn               { get; set; }
		[JsonProperty("expires_ends_in"             )] public long?             ExpiresEndsIn           { get; set; }
		[JsonProperty("bookings_limit"              )] public long?             BookingsLimit           { get; set; }
		[JsonProperty("product_id"                  )] public long              ProductId               { get; set; }
		/// <summary>
		/// Unlike Index, each entry here nests the full Service.Index, so ShortName is available
		/// for every service in the package.
		/// </summary>
		[JsonProperty("service_package_services"    )] public List<ServicePackageService.Index> ServicePackageServices { get; set; }
		[JsonProperty("disabled"                    )] public bool              Disabled                { get; set; }
		[JsonProperty("subscribable"                )] public bool              Subscribable            { get; set; }
		[JsonProperty("pause_allowance_enabled"     )] public bool              PauseAllowanceEnabled   { get; set; }
		/// <summary>
		/// Typed as PauseAllowanceType, where Index keeps the same key as a string.
		/// </summary>
		[JsonProperty("pause_allowance_type"        )] public PauseAllowanceType PauseAllowanceType      { get; set; }
		[JsonProperty("pause_allowance_limit"       )] public long?             PauseAllowanceLimit     { get; set; }
        [JsonProperty("user_visibility"             )] public List<UserVisibility.Index> UserVisibility    { get; set; }

        /// <summary>
        /// True only when the package is not subscribable and both Price and CustomPrice are null.
        /// Any price object, even one for zero, makes it false.
        /// </summary>
        [Ignore]
        public bool IsFree => !Subscribable && Price is null && CustomPrice is null;

		#endregion

		#region Public Classes

		public class VideoHash
		{
			#region Public Properties

			[JsonProperty("player_url")] public string PlayerUrl { get; set; }
			[JsonProperty("file_url"  )] public string FileUrl   { get; set; }

			#endregion
		}

		#endregion

		#region Public Enums

		/// <summary>
		/// None is first, so an enum that is never set reads as None. The nullable property above
		/// stays null instead.
		/// </summary>
		public enum ExpiresPeriodTypeEnum
		{
			[EnumMember( Value = "none"  )] None,
			[EnumMember( Value = "day"   )] Day,
			[EnumMember( Value = "week"  )] Week,
			[EnumMember( Value = "month" )] Month
		}

		#endregion
	}
}
