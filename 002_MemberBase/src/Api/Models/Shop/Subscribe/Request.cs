using Member.Base.Api.Models.Serialize.Purchase;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Shop.Subscribe
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// ServicePackageId.
		/// </summary>
		[JsonProperty(PropertyName = "service_package_id")]
		public long ServicePackageId { get; set; }

		/// <summary>
		/// Promocode.
		/// </summary>
		[JsonProperty(PropertyName = "promocode")]
		public string Promocode { get; set; }
	}
}
