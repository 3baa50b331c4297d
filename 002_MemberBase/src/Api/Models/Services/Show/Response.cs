using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Services.Show
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// Service.
		/// </summary>
		[JsonProperty(PropertyName = "service")]
		public Serialize.Service.Show Service { get; set; }
	}
}
