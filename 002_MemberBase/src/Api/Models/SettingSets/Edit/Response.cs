using System.Collections.Generic;
using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.SettingSets.Edit
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// Permissions.
		/// </summary>
		[JsonProperty(PropertyName = "permissions")]
		public List<string> Permissions { get; set; }
	}
}
