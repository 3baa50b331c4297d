/*
 * Defines the read contract for an occurrence and the actions it can offer. IOccurrence exposes
 * timing, place, service identifiers, a read-only flag and a list of Action values. Action maps
 * each member to a lowercase wire name through EnumMember.
 */
using System;
using System.Collections.Generic;

namespace Member.Base.Api.Models.Serialize.Occurrence
{
    public interface IOccurrence
    {
        DateTime OccursAt { get; }
        TimeSpan Duration { get; }
        string Place { get; }
        string ServiceTitle { get; }
        long Id { get; }
        long ServiceId { get; }
        long ServiceCategoryId { get; }
        bool IsReadonly { get; }
        List<Action> Actions { get; }
        /// <summary>
        /// These two properties are the only settable members; everything else in the interface can
        /// only be read.
        /// </summary>
        long? RestrictToBookInAdvanceTimeInHours { get; set; }
        int? SecondsUntilBookingOpen { get; set; }
    }

    /// <summary>
    /// Declared inside this namespace, this Action takes precedence over System.Action here, so
    /// Actions in IOccurrence is a list of these enum values, not delegates.
    /// </summary>
    public enum Action
    {
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None,
        [System.Runtime.Serialization.EnumMember(Value = "join")]
        Join,
        [System.Runtime.Serialization.EnumMember(Value = "cancel")]
        Cancel,
        [System.Runtime.Serialization.EnumMember(Value = "leave")]
        Leave,
        [System.Runtime.Serialization.EnumMember(Value = "decline")]
        Decline,
        [System.Runtime.Serialization.EnumMember(Value = "late_cancel")]
        LateCancel,
        [System.Runtime.Serialization.EnumMember(Value = "wait")]
        Wait,
        [System.Runtime.Serialization.EnumMember(Value = "precheck")]
        Precheck,
    }
}
