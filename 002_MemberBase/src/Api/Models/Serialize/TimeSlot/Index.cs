/*
 * Maps one time slot: its start and end times and the trainer activity that fills it.
 */
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.TimeSlot
{
	public class Index
	{
		#region Public Properties

		[JsonProperty("since"           )] public System.DateTime Since        { get; set; }
		[JsonProperty("till"            )] public System.DateTime Till         { get; set; }
		[JsonProperty("trainer_activity")] public Member.Base.Api.Models.Serialize.TrainerActivity.Index TrainerActivity { get; set; }

		#endregion
	}
}
