using System.Collections.Generic;
using System.Runtime.Serialization;
using Member.Base.Api.Models.Serialize.Purchase;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Stats.Create
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// TickHash.
		/// </summary>
		public class TickHash
		{
			/// <summary>
			/// FeatureNameEnum.
			/// </summary>
			public enum FeatureNameEnum
			{
				/// <summary>
				/// When enums are written as strings, each Value is the text sent for the feature.
				/// FeatureName is not nullable, so an unset tick still sends None as "none" rather
				/// than leaving the field out.
				/// </summary>
				[EnumMember(Value = "none")]
				None,

				[EnumMember(Value = "application")]
				Application,

				[EnumMember(Value = "workouts")]
				Workouts,

				[EnumMember(Value = "announcements")]
				Announcements,
			}

			/// <summary>
			/// OperationNameEnum.
			/// </summary>
			public enum OperationNameEnum
			{
				/// <summary>
				/// Values are snake_case wire strings and members are PascalCase. Only Value
				/// reaches the server, so keep it unchanged when renaming a member.
				/// </summary>
				[EnumMember(Value = "none")]
				None,

				[EnumMember(Value = "play")]
				Play,

				[EnumMember(Value = "open")]
				Open,

				[EnumMember(Value = "view")]
				View,

				[EnumMember(Value = "preview")]
				Preview,

				[EnumMember(Value = "preview_exercise")]
				PreviewExercise,

				[EnumMember(Value = "start")]
				Start,

				[EnumMember(Value = "skip")]
				Skip,

				[EnumMember(Value = "exercise_end")]
				ExerciseEnd,

				[EnumMember(Value = "workout_end")]
				WorkoutEnd,

				[EnumMember(Value = "play_video")]
				PlayVideo,

				[EnumMember(Value = "add_favorite")]
				AddFavorite,
			}

			/// <summary>
			/// FeatureName.
			/// </summary>
			[JsonProperty(PropertyName = "feature_name")]
			public FeatureNameEnum FeatureName { get; set; }

			/// <summary>
			/// OperationName.
			/// </summary>
			[JsonProperty(PropertyName = "operation_name")]
			public string OperationName { get; set; }

			/// <summary>
			/// Status.
			/// </summary>
			[JsonProperty(PropertyName = "status")]
			public string Status { get; set; }

			/// <summary>
			/// DataItems.
			/// </summary>
			[JsonProperty(PropertyName = "data_items")]
			public List<DataItem> DataItems { get; set; }

			/// <summary>
			/// ExerciseOrder: the 1-based position of the exercise in its workout, when the tick is about one.
			/// </summary>
			[JsonProperty(PropertyName = "exercise_order")]
			public int? ExerciseOrder { get; set; }
		}

		/// <summary>
		/// Tick.
		/// </summary>
		[JsonProperty(PropertyName = "tick")]
		public TickHash Tick { get; set; }
	}
}
