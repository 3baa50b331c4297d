using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Trainers.Index
{
	/// <summary>
	/// Request.
	/// </summary>
	public partial class Request : Brasalia.Core.Api.RequestMessage
	{
		/// <summary>
		/// UnifiedFiltersHash.
		/// </summary>
		public class UnifiedFiltersHash
		{
			/// <summary>
			/// LocationIds.
			/// </summary>
			[JsonProperty(PropertyName = "location_ids")]
			public long? LocationIds { get; set; }

			/// <summary>
			/// TrainerActivityLocationIds.
			/// </summary>
			[JsonProperty(PropertyName = "trainer_activity_location_ids")]
			public long? TrainerActivityLocationIds { get; set; }

			/// <summary>
			/// ServiceCategoryId.
			/// </summary>
			[JsonProperty(PropertyName = "service_category_id")]
			public long[] ServiceCategoryId { get; set; }

			/// <summary>
			/// ServiceWorkingTimeId.
			/// </summary>
			[JsonProperty(PropertyName = "service_working_time_id")]
			public long? ServiceWorkingTimeId { get; set; }

			/// <summary>
			/// ServiceId.
			/// </summary>
			[JsonProperty(PropertyName = "service_id")]
			public long? ServiceId { get; set; }

			/// <summary>
			/// Disabled.
			/// </summary>
			[JsonProperty(PropertyName = "disabled")]
			public bool? Disabled { get; set; }

			/// <summary>
			/// Fulltext.
			/// </summary>
			[JsonProperty(PropertyName = "fulltext")]
			public string Fulltext { get; set; }

			/// <summary>
			/// IndividualTrainers.
			/// </summary>
			[JsonProperty(PropertyName = "individual_trainers")]
			public bool? IndividualTrainers { get; set; }

			/// <summary>
			/// TagIds.
			/// </summary>
			[JsonProperty(PropertyName = "tag_ids")]
			public long[] TagIds { get; set; }
		}

		/// <summary>
		/// LimitHash.
		/// </summary>
		public class LimitHash
		{
			/// <summary>
			/// Start.
			/// </summary>
			[JsonProperty(PropertyName = "start")]
			public long Start { get; set; }

			/// <summary>
			/// Count.
			/// </summary>
			[JsonProperty(PropertyName = "count")]
			public long Count { get; set; }
		}

		/// <summary>
		/// ClientId.
		/// </summary>
		[JsonProperty(PropertyName = "client_id")]
		public long? ClientId { get; set; }

		/// <summary>
		/// UnifiedFilters.
		/// </summary>
		[JsonProperty(PropertyName = "unified_filters")]
		public UnifiedFiltersHash UnifiedFilters { get; set; }

		/// <summary>
		/// Limit.
		/// </summary>
		[JsonProperty(PropertyName = "limit")]
		public LimitHash Limit { get; set; }
	}
}
