/*
 * Creates feedback: the request and response both carry the same Feedback Form shape under
 * "feedback", so the submitted form and the returned one share one type.
 */
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Feedback;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Feedbacks.Create
{
	public class Request : RequestMessage
	{
		[JsonProperty("feedback")]
		public Member.Base.Api.Models.Serialize.Feedback.Form Feedback { get; set; }
	}

	public class Response : ResponseMessage
	{
		[JsonProperty("feedback")]
		public Member.Base.Api.Models.Serialize.Feedback.Form Feedback { get; set; }
	}

}
