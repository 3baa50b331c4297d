using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.ServiceWorkingTimes.Index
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
			/// Id.
			/// </summary>
			[JsonProperty(PropertyName = "id")]
			public string Id { get; set; }

			/// <summary>
			/// Fulltext.
			/// </summary>
			[JsonProperty(PropertyName = "fulltext")]
			public string Fulltext { get; set; }

			/// <summary>
			/// Disabled.
			/// </summary>
			[JsonProperty(PropertyName = "disabled")]
			public bool? Disabled { get; set; }

			/// <summary>
			/// Editable.
			/// </summary>
			[JsonProperty(PropertyName = "editable")]
			public bool? Editable { get; set; }

			/// <summary>
			/// Standard.
			/// </summary>
			[JsonProperty(PropertyName = "standard")]
			public bool? Standard { get; set; }
		}

		/// <summary>
		/// UnifiedSortingHash.
		/// </summary>
		public class UnifiedSortingHash
		{
			/// <summary>
			/// Title.
			/// </summary>
			[JsonProperty(PropertyName = "title")]
			public bool? Title { get; set; }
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
