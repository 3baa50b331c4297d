using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Transactions.Money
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
			/// Till.
			/// </summary>
			[JsonProperty(PropertyName = "till")]
			public DateTime? Till { get; set; }

			/// <summary>
			/// Since.
			/// </summary>
			[JsonProperty(PropertyName = "since")]
			public DateTime? Since { get; set; }

			/// <summary>
			/// Income.
			/// </summary>
			[JsonProperty(PropertyName = "income")]
			public bool? Income { get; set; }
		}

		/// <summary>
		/// UnifiedSortingHash.
		/// </summary>
		public class UnifiedSortingHash
		{
			/// <summary>
			/// CreatedAt.
			/// </summary>
			[JsonProperty(PropertyName = "created_at")]
			public bool? CreatedAt { get; set; }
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
		/// UnifiedFilters.
		/// </summary>
		[JsonProperty(PropertyName = "unified_filters")]
		public UnifiedFiltersHash UnifiedFilters { get; set; }

		/// <summary>
		/// UnifiedSorting.
		/// </summary>
		[JsonProperty(PropertyName = "unified_sorting")]
		public UnifiedSortingHash UnifiedSorting { get; set; }

		/// <summary>
		/// Limit.
		/// </summary>
		[JsonProperty(PropertyName = "limit")]
		public LimitHash Limit { get; set; }
	}
}
