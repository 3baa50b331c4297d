/*
 * Carries the detailed view of a client's service package. It has the credit, refund, discount and
 * pause fields of the list form. It adds the pause allowance used, candidate pause dates and the
 * full package details.
 */
using System;
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.ServicePackage;
using Newtonsoft.Json;

namespace Member.Base.Api.Models.Serialize.ClientServicePackage
{
    public class Show
    {
        [JsonProperty("id")] public long Id { get; set; }

        [JsonProperty("assigned_at")] public DateTime AssignedAt { get; set; }

        [JsonProperty("expires_at")] public DateTime? ExpiresAt { get; set; }

        [JsonProperty("total_credits")] public long TotalCredits { get; set; }

        [JsonProperty("used_credits")] public long UsedCredits { get; set; }

        [JsonProperty("refunded")] public bool Refunded { get; set; }

        [JsonProperty("cost_discount")] public App.Platform.Api.Fields.Money CostDiscount { get; set; }
        
        [JsonProperty("pause_allowance_used")] public long PauseAllowanceUsed { get; set; }
        
        [JsonProperty("paused")] public bool Paused { get; set; }
        
        [JsonProperty("pause_start_on")] public DateTime? PauseStartOn { get; set; }
        
        /// <summary>
        /// Filled from the "future_installment_dates" key despite its property name; the list stays
        /// null when the key is absent.
        /// </summary>
        [JsonProperty("future_installment_dates")] public List<DateTime> PossiblePauseDates { get; set; }
        
        [JsonProperty("pause_end_on")] public DateTime? PauseEndOn { get; set; }

        [JsonProperty("service_package")] public ServicePackage.Show ServicePackage { get; set; }
    }
}
