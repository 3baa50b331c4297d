/*
 * Carries a currency amount as a whole-number long plus a currency code read from JSON, with a
 * display string and subtraction.
 */
using System;
using App.Platform.Utils;
using Newtonsoft.Json;

namespace App.Platform.Api.Fields
{
    /// <summary>
    /// Money.
    /// </summary>
    public class Money
    {
        #region Properties
        [JsonProperty("amount")]
        public long Amount { get; set; }

        [JsonProperty("currency_code")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Recomputed on every read from the current Amount and CurrencyCode.
        /// </summary>
        public string PrettyPrice => MoneyHelper.GetPrettyPrice(Amount, CurrencyCode);
        #endregion

        #region Math
        /// <summary>
        /// The result takes its currency code from a, and only the amounts are subtracted; for
        /// example, 500 minus 200 gives 300.
        /// </summary>
        public static Money operator -(Money a, Money b)
        {
            return new Money
            {
                CurrencyCode = a.CurrencyCode,
                Amount = a.Amount - b.Amount
            };
        }
        #endregion
    }
}
