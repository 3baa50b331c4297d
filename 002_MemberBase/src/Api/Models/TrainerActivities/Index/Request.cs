using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.TrainerActivities.Index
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
			/// TrainerId.
			/// </summary>
			[JsonProperty(PropertyName = "trainer_id")]
			public long? TrainerId { get; set; }

			/// <summary>
			/// LocationId.
			/// </summary>
			[JsonProperty(PropertyName = "location_id")]
			public long? LocationId { get; set; }

			/// <summary>
			/// ServiceId.
			/// </summary>
			[JsonProperty(PropertyName = "service_id")]
			public long? ServiceId { get; set; }

			/// <summary>
			/// ServiceCategoryId.
			/// </summary>
			[JsonProperty(PropertyName = "service_category_id")]
			public long? ServiceCategoryId { get; set; }

			/// <summary>
			/// Single.
			/// </summary>
			[JsonProperty(PropertyName = "single")]
			public bool? Single { get; set; }

			/// <summary>
			/// Starred.
			/// </summary>
			[JsonProperty(PropertyName = "starred")]
			public bool? Starred { get; set; }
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
