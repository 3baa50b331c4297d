/*
 * Maps one trainer activity, which ties together a trainer, a location and a service. Each of the
 * three is the full list-form model of its own type.
 */
using Member.Base.Api.Models.Serialize.Service;
using Newtonsoft.Json;
using System;

namespace Member.Base.Api.Models.Serialize.TrainerActivity
{
	public class Index
	{
		#region Public Properties

		[JsonProperty("id"            )] public long                                 Id       { get; set; }
		[JsonProperty("trainer"       )] public Member.Base.Api.Models.Serialize.Trainer.Index              Trainer  { get; set; }
		[JsonProperty("location"      )] public Brasalia.Core.Api.Models.Serialize.Location.Index             Location { get; set; }
		[JsonProperty("service"       )] public Member.Base.Api.Models.Serialize.Service.Index              Service  { get; set; }
		#endregion
	}
}
