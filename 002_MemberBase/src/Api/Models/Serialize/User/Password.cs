/*
 * Maps the body for changing a password: the current password, the new one and its confirmation.
 * An Errors list comes back when the change is refused.
 */
using Brasalia.Core.Api.Models.Serialize.Error;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Serialize.User
{
	public class Password
	{
		#region Public Properties

		[JsonProperty("current_password"      )] public string CurrentPassword      { get; set; }
		/// <summary>
		/// The new password goes out under the JSON key "password", not "new_password".
		/// </summary>
		[JsonProperty("password"              )] public string NewPassword          { get; set; }
		[JsonProperty("password_confirmation" )] public string PasswordConfirmation { get; set; }
		[JsonProperty("errors"                )] public List<Index> Errors                { get; set; }

		#endregion
	}
}
