using Member.Base.Api.Models.Serialize.User;
using Newtonsoft.Json;
using System;

namespace Member.Base.Api.Models.Sessions.SignUp
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// UserHash.
		/// </summary>
		public class UserHash
		{
			/// <summary>
			/// Name.
			/// </summary>
			[JsonProperty(PropertyName = "name")]
			public string Name { get; set; }

			/// <summary>
			/// Email.
			/// </summary>
			[JsonProperty(PropertyName = "email")]
			public string Email { get; set; }

			/// <summary>
			/// Password.
			/// </summary>
			[JsonProperty(PropertyName = "password")]
			public string Password { get; set; }

			/// <summary>
			/// Sex.
			/// </summary>
			[JsonProperty(PropertyName = "sex")]
			public string Sex { get; set; }

			/// <summary>
			/// Height.
			/// </summary>
			[JsonProperty(PropertyName = "height")]
			public string Height { get; set; }

			/// <summary>
			/// Weight.
			/// </summary>
			[JsonProperty(PropertyName = "weight")]
			public string Weight { get; set; }

			/// <summary>
			/// Dob.
			/// </summary>
			[JsonProperty(PropertyName = "dob")]
			public DateTime? Dob { get; set; }
			
			/// <summary>
			/// HomeLocationId.
			/// </summary>
			[JsonProperty(PropertyName = "home_location_id")]
			public long? HomeLocationId { get; set; }

			/// <summary>
			/// MobileNumber.
			/// </summary>
			[JsonProperty(PropertyName = "mobile_number")]
			public string MobileNumber { get; set; }

			/// <summary>
			/// Town.
			/// </summary>
			[JsonProperty(PropertyName = "town")]
			public string Town { get; set; }

			/// <summary>
			/// Postcode.
			/// </summary>
			[JsonProperty(PropertyName = "postcode")]
			public string Postcode { get; set; }

			/// <summary>
			/// CountryId.
			/// </summary>
			[JsonProperty(PropertyName = "country_id")]
			public long? CountryId { get; set; }
		}

		/// <summary>
		/// PurchaseHash.
		/// </summary>
		public class PurchaseHash
		{
			/// <summary>
			/// ProductType.
			/// </summary>
			[JsonProperty(PropertyName = "product_type")]
			public string ProductType { get; set; }

			/// <summary>
			/// Receipt.
			/// </summary>
			[JsonProperty(PropertyName = "receipt")]
			public string Receipt { get; set; }

			/// <summary>
			/// ReceiptType.
			/// </summary>
			[JsonProperty(PropertyName = "receipt_type")]
			public string ReceiptType { get; set; }
		}

		/// <summary>
		/// User.
		/// </summary>
		[JsonProperty(PropertyName = "user")]
		public UserHash User { get; set; }

		/// <summary>
		/// Purchase.
		/// </summary>
		[JsonProperty(PropertyName = "purchase")]
		public PurchaseHash Purchase { get; set; }
	}
}
