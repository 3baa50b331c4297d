/*
 * Declares pause allowance kinds with lowercase wire names, numbered 0 to 2 with None first.
 */
namespace Member.Base.Api.Models.Serialize.ServicePackage
{
    using Newtonsoft.Json;

    public enum PauseAllowanceType
    {
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None,
        [System.Runtime.Serialization.EnumMember(Value = "endless")]
        Endless,
        [System.Runtime.Serialization.EnumMember(Value = "limited")]
        Limited,
    }
}
