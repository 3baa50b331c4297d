using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Stars.Touch
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// Star.
		/// </summary>
		[JsonProperty(PropertyName = "star")]
		public Serialize.Star.Form Star { get; set; }
	}
}
