using System.Collections.Generic;

namespace Assets._02.Scripts.CashShops
{
    /// <summary>
    /// The symbol a price is written with, from the store's ISO 4217 currency code.
    /// </summary>
    public static class CurrencyCodeMapper
    {
        /// <summary>
        /// Some codes share a symbol (JPY and CNY both use ¥), so a symbol cannot be mapped back to
        /// its code. Other dollars get prefixes to stay distinct from USD.
        /// </summary>
        private static readonly Dictionary<string, string> symbols = new Dictionary<string, string>
        {
            { "KRW", "₩" },
            { "USD", "$" },
            { "EUR", "€" },
            { "JPY", "¥" },
            { "CNY", "¥" },
            { "GBP", "£" },
            { "TWD", "NT$" },
            { "HKD", "HK$" },
            { "CAD", "CA$" },
            { "AUD", "A$" },
            { "SGD", "S$" },
            { "IDR", "Rp" },
            { "THB", "฿" },
            { "VND", "₫" },
            { "PHP", "₱" },
            { "INR", "₹" },
            { "RUB", "₽" },
            { "BRL", "R$" },
            { "MXN", "MX$" },
        };

        /// <summary>
        /// The currency's symbol; the code itself (and a space) for a currency without one here
        /// </summary>
        public static string GetSymbol(string isoCurrencyCode)
        {
            // Null or empty gives an empty prefix.
            if (string.IsNullOrEmpty(isoCurrencyCode))
            {
                return string.Empty;
            }

            string symbol;
            // Matching ignores case, so "usd" also gives "$".
            if (symbols.TryGetValue(isoCurrencyCode.ToUpperInvariant(), out symbol))
            {
                return symbol;
            }

            // An unknown code keeps its own casing and gets a space, so it reads as a prefix: "CHF
            // " before "10".
            return isoCurrencyCode + " ";
        }
    }
}
