using System;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Tags.Index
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
			/// AnnouncementCategoryId.
			/// </summary>
			[JsonProperty(PropertyName = "announcement_category_id")]
			public long? AnnouncementCategoryId { get; set; }

			/// <summary>
			/// EntityType.
			/// </summary>
			[JsonProperty(PropertyName = "entity_type")]
			public TagEntityType? EntityType { get; set; }

			/// <summary>
			/// TagCategories.
			/// </summary>
			[JsonProperty(PropertyName = "tag_categories")]
			public string[] TagCategories { get; set; }
		}

		/// <summary>
		/// UnifiedSortingHash.
		/// </summary>
		public class UnifiedSortingHash
		{
			/// <summary>
			/// Name.
			/// </summary>
			[JsonProperty(PropertyName = "name")]
			public bool? Name { get; set; }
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
