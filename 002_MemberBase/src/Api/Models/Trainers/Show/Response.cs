using Brasalia.Core.Api;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Trainers.Show
{
	/// <summary>
	/// Response.
	/// </summary>
	public partial class Response : ResponseMessage
	{
		/// <summary>
		/// Trainer.
		/// </summary>
		[JsonProperty(PropertyName = "trainer")]
		public Serialize.Trainer.Show Trainer { get; set; }
	}
}
