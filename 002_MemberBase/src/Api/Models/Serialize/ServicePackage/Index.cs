/*
 * Maps a service package in list form from the API's JSON. It includes prices, subscription and
 * pause settings, visibility entries and the services in the package. It nests its own VideoHash
 * and ServicePackageService types and a PaymentType enum. Show reads the same JSON keys with
 * different types for some fields, so the two classes are not interchangeable.
 */
using App.Platform.Api.Fields;
using Member.Base.Api.Models.Serialize.UserVisibility;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Serialize.ServicePackage
{
	public class Index
	{
		#region Public Properties

		[JsonProperty("id"                          )] public long              Id                      { get; set; }
		[JsonProperty("name"                        )] public string            Name                    { get; set; }
		[JsonProperty("description"                 )] public string            Description             { get; set; }
		[JsonProperty("logo_url"                    )] public string            LogoUrl                 { get; set; }
		[JsonProperty("service_package_image_url"   )] public string            ServicePackageImageUrl  { get; set; }
		[JsonProperty("video"                       )] public VideoHash         Video                   { get; set; }
		/// <summary>
		/// Price and CustomPrice are separate Money objects, and either can be null when the JSON
		/// sends none.
		/// </summary>
		[JsonProperty("price"                       )] public Money             Price                   { get; set; }
		[JsonProperty("custom_price"                )] public Money             CustomPrice             { get; set; }
		[JsonProperty("product_id"                  )] public long              ProductId               { get; set; }
		[JsonProperty("disabled"                    )] public bool              Disabled                { get; set; }
		/// <summary>
		/// Subscribed is nullable, so a missing or null value stays null and is kept apart from
		/// false.
		/// </summary>
		[JsonProperty("subscribed"                  )] public bool?             Subscribed              { get; set; }
		[JsonProperty("subscribable"                )] public bool              Subscribable            { get; set; }
		[JsonProperty("pause_allowance_enabled"     )] public bool              PauseAllowanceEnabled   { get; set; }
		/// <summary>
		/// Here PauseAllowanceType is kept as the raw string, while Show reads the same JSON key
		/// into a PauseAllowanceType type.
		/// </summary>
		[JsonProperty("pause_allowance_type"        )] public string            PauseAllowanceType      { get; set; }
		/// <summary>
		/// Null when the JSON carries no limit.
		/// </summary>
		[JsonProperty("pause_allowance_limit"       )] public long?             PauseAllowanceLimit     { get; set; }
		[JsonProperty("user_visibility"             )] public List<UserVisibility.Index> UserVisibility          { get; set; }
		[JsonProperty("service_package_services"    )] public List<ServicePackageService> ServicePackageServices { get; set; }
		/// <summary>
		/// If subscription_payment_type is absent, this stays at None, the enum's zero value.
		/// </summary>
		[JsonProperty("subscription_payment_type"   )] public PaymentType SubscriptionPaymentType    { get; set; }

		#endregion

		#region Public Classes

		/// <summary>
		/// Video links as the API nests them. Show declares its own VideoHash with the same shape,
		/// so the two are distinct types.
		/// </summary>
		public class VideoHash
		{
			#region Public Properties

			[JsonProperty("player_url")] public string PlayerUrl { get; set; }
			[JsonProperty("file_url"  )] public string FileUrl   { get; set; }

			#endregion
		}

		/// <summary>
		/// A package entry in list form. Unlike ServicePackageService.Index, which Show uses, it
		/// holds a flat price as a long and no nested service.
		/// </summary>
		public class ServicePackageService
		{
			#region Public Properties

			[JsonProperty("id"    )] public long           Id     { get; set; }
			[JsonProperty("amount")] public long           Amount { get; set; }
			[JsonProperty("price" )] public long           Price  { get; set; }

			#endregion
		}

		#endregion

		#region Public Enums
		/// <summary>
		/// The members have no EnumMember names, unlike the other enums in this set, so their JSON
		/// form depends on how the serializer handles enums.
		/// </summary>
		public enum PaymentType
		{
			None,
			Regular,
			Installment,
			Immediate
		}
		#endregion
	}
}
