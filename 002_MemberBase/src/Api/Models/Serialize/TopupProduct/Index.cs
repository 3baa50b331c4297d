/*
 * Maps a top-up product: its id, its name, and two Money values, a price and a bonus amount.
 */
using App.Platform.Api.Fields;
using Newtonsoft.Json;
using System;

namespace Member.Base.Api.Models.Serialize.TopupProduct
{
	public class Index
	{
		#region Public Properties

		[JsonProperty("id"           )] public long  Id          { get; set; }
		[JsonProperty("name"         )] public string  Name        { get; set; }
		[JsonProperty("price"        )] public Money   Price       { get; set; }
		[JsonProperty("bonus_amount" )] public Money   BonusAmount { get; set; }

		#endregion
	}
}
