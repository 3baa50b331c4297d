/*
 * Declares user visibility roles for serialization, each member tied to a wire name through
 * EnumMember. Members count implicitly from 0 in declaration order, so None, the first, is the
 * default.
 */
namespace Member.Base.Api.Models.Serialize.UserVisibility
{
    using Newtonsoft.Json;
    using System;

    public enum Index
    {
        /// <summary>
        /// Only None has a lowercase wire name; every other member serializes as its own PascalCase
        /// name, for example PtManager as "PtManager" and SjdAccountant as "SjdAccountant".
        /// </summary>
        [System.Runtime.Serialization.EnumMember(Value = "none")]
        None,
        [System.Runtime.Serialization.EnumMember(Value = "Client")]
        Client,
        [System.Runtime.Serialization.EnumMember(Value = "Trainer")]
        Trainer,
        [System.Runtime.Serialization.EnumMember(Value = "Manager")]
        Manager,
        [System.Runtime.Serialization.EnumMember(Value = "IndependentTrainer")]
        IndependentTrainer,
        [System.Runtime.Serialization.EnumMember(Value = "ContentProvider")]
        ContentProvider,
        [System.Runtime.Serialization.EnumMember(Value = "ContentUser")]
        ContentUser,
        [System.Runtime.Serialization.EnumMember(Value = "SjdAccountant")]
        SjdAccountant,
        [System.Runtime.Serialization.EnumMember(Value = "Administrator")]
        Administrator,
        [System.Runtime.Serialization.EnumMember(Value = "FrontHouseManager")]
        FrontHouseManager,
        [System.Runtime.Serialization.EnumMember(Value = "PtManager")]
        PtManager,
    }
}
