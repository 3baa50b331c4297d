/*
 * Summarises a client's service package as returned in lists: when it was assigned and when it
 * expires, its total and used credits, its refund and pause state, any cost discount, and the
 * package itself. AssignedAt is not nullable, so a missing value leaves DateTime.MinValue, while
 * the other dates stay null.
 */
using System;
using App.Platform.Api.Fields;
using Member.Base.Api.Models.Serialize.ServicePackage;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Member.Base.Api.Models.Serialize.ClientServicePackage
{
    public class Index
    {
        [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("assigned_at")] public DateTime AssignedAt { get; set; }

        [JsonProperty("expires_at")] public DateTime? ExpiresAt { get; set; }

        [JsonProperty("total_credits")] public long TotalCredits { get; set; }

        [JsonProperty("used_credits")] public long UsedCredits { get; set; }

        [JsonProperty("refunded")] public bool Refunded { get; set; }
        
        [JsonProperty("paused")] public bool Paused { get; set; }
        
        [JsonProperty("pause_start_on")] public DateTime? PauseStartOn { get; set; }
        
        [JsonProperty("pause_end_on")] public DateTime? PauseEndOn { get; set; }

        [JsonProperty("cost_discount")] public Money CostDiscount { get; set; }

        [JsonProperty("service_package")] public Member.Base.Api.Models.Serialize.ServicePackage.Index ServicePackage { get; set; }
    }
}
