using Newtonsoft.Json;

namespace Member.Base.Api.Models.Stars.Touch
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// Star.
		/// </summary>
		[JsonProperty(PropertyName = "star")]
		public Serialize.Star.Form Star { get; set; }
	}
}
