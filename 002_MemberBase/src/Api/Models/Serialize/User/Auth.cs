/*
 * Maps the authenticated user's profile from the API's JSON. It covers club data, profile images,
 * an optional home location and an access pin. The type is read through an enum whose EnumMember
 * values are the exact strings the API uses, including the namespaced trainer type names.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.User
{
	public class Auth
	{
		#region Public Enums

		/// <summary>
		/// None is the zero value and maps to lowercase "none". The other members map to strings
		/// with capital letters, some containing "::".
		/// </summary>
		public enum TypeEnum
		{
			[EnumMember(Value = "none"        )] None,
			[EnumMember(Value = "Client"      )] Client,
			[EnumMember(Value = "Trainer"     )] Trainer,
			[EnumMember(Value = "Manager"     )] Manager,
			/// <summary>
			/// Member names swap each "::" for "_" because C# identifiers cannot contain colons.
			/// The EnumMember value keeps the original string.
			/// </summary>
			[EnumMember(Value = "Users::Trainers::SelfEmployed")] Users_Trainers_SelfEmployed,
			[EnumMember(Value = "Users::Trainers::Employed"   )] Users_Trainers_Employed,
			[EnumMember(Value = "IndependentTrainer"   )] IndependentTrainer
		}

		#endregion

		#region Public Properties

		[JsonProperty("id"                   )] public long            Id                   { get; set; }
		[JsonProperty("alt_id"               )] public string          AltId                { get; set; }
		[JsonProperty("club_id"              )] public long            ClubId               { get; set; }
		[JsonProperty("name"                 )] public string          Name                 { get; set; }
		[JsonProperty("email"                )] public string          Email                { get; set; }
		[JsonProperty("image_url"            )] public string          ImageUrl             { get; set; }
		[JsonProperty("cover_photo_url"      )] public string          CoverPhotoUrl        { get; set; }
		[JsonProperty("type"                 )] public TypeEnum        Type                 { get; set; }
		/// <summary>
		/// Null when the user has no home location.
		/// </summary>
		[JsonProperty("home_location_id"     )] public long?           HomeLocationId       { get; set; }
		[JsonProperty("club_name"            )] public string          ClubName             { get; set; }
		/// <summary>
		/// Kept as a string, as the API sends it.
		/// </summary>
		[JsonProperty("access_pin")] public string          AccessPin             { get; set; }


		#endregion
	}
}
