using System.Globalization;
using System.Linq;

namespace App.Platform.Utils
{
    /// <summary>
    /// Formats amounts given in minor units (pence, cents) with their currency symbol.
    /// </summary>
    public static class MoneyHelper
    {
        public static string GetPrettyPrice(long amount, string currencyCode)
        {
            return GetCurrencySymbol(currencyCode) + (amount / 100m).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The symbol of the ISO currency code, or the code itself when no culture has it.
        /// </summary>
        public static string GetCurrencySymbol(string currencyCode)
        {
            var region = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .Select(c => new RegionInfo(c.Name))
                .FirstOrDefault(r => r.ISOCurrencySymbol == currencyCode);

            return region?.CurrencySymbol ?? currencyCode;
        }
    }
}
