/*
 * Sends one confirmation: the request names the confirmation type and an optional id, and the
 * response adds no fields of its own beyond ResponseMessage.
 */
using App.Platform.Api.Fields;
using Brasalia.Core.Api;
using Brasalia.Core.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Confirmation;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Member.Base.Api.Models.Confirmations.Confirm
{
    public class Request : RequestMessage
    {
        [JsonProperty("confirmation")]
        public ConfirmationHash Confirmation { get; set; }

        public class ConfirmationHash
        {
            /// <summary>
            /// Type is not nullable, so an unset type goes out as None.
            /// </summary>
            [JsonProperty("type")]
            public TypeEnum Type { get; set; }

            /// <summary>
            /// Each member uses its EnumMember value when written as a string; otherwise Newtonsoft
            /// writes its number, with None as 0 and TermsAndConditions as 6, so inserting a member
            /// shifts every later number.
            /// </summary>
            public enum TypeEnum
            {
                [EnumMember(Value = "none")]
                None,

                [EnumMember(Value = "club")]
                Club,

                [EnumMember(Value = "promo")]
                Promo,

                [EnumMember(Value = "temporary_password")]
                TemporaryPassword,

                [EnumMember(Value = "details")]
                Details,

                [EnumMember(Value = "use_of_cookies")]
                UseOfCookies,

                [EnumMember(Value = "terms_and_conditions")]
                TermsAndConditions
            }

            /// <summary>
            /// Id is nullable, so the model allows a type to be sent without any id.
            /// </summary>
            [JsonProperty("id")]
            public long? Id { get; set; }

        }

    }

    public class Response : ResponseMessage
    {

    }
}
