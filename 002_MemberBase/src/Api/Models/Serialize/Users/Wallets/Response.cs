/*
 * Response model listing a user's wallets, each deserialized as a wallet index entry.
 */
using Member.Base.Api.Models.Serialize.Wallet;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Numerics;

namespace Member.Base.Api.Models.Serialize.Users.Wallets
{
    public class Response : Brasalia.Core.Api.ResponseMessage
    {
        [JsonProperty("wallets")]
        public List<Index> Wallets { get; set; }
    }
}
