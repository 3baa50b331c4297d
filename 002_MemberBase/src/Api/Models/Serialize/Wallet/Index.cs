/*
 * JSON model for one wallet entry. It holds the wallet's id, name, owning user and disabled flag.
 * Its amount appears both as a float and as a Money balance. Expiry is nullable, so a wallet can
 * have no expiry date.
 */
using App.Platform.Api.Fields;
using Newtonsoft.Json;
using System;

namespace Member.Base.Api.Models.Serialize.Wallet
{
    public class Index
    {
        [JsonProperty("id")]
        public Int64 Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("amount")]
        public float Amount { get; set; }

        [JsonProperty("wallet_balance")]
        public Money WalletBalance { get; set; }

        [JsonProperty("user_id")]
        public Int64 UserId { get; set; }

        [JsonProperty("disabled")]
        public bool Disabled { get; set; }

        [JsonProperty("is_amount_expirable")]
        public bool IsAmountExpirable { get; set; }

        [JsonProperty("expires_at")]
        public DateTime? ExpiresAt { get; set; }
    }
}
