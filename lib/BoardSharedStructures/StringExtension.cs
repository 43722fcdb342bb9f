using System;
using System.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// Reading numbers the way users type them.
    /// </summary>
    public static class StringExtension
    {
        private const NumberStyles NumberInput = NumberStyles.Number | NumberStyles.AllowExponent | NumberStyles.AllowCurrencySymbol;

        /// <summary>
        /// Reads a number written in the current culture or, failing that, in the invariant one;
        /// a number in parentheses is negative. False for empty or non-numeric text.
        /// </summary>
        public static bool BoardTryParseNumber(this string text, out double result)
        {
            decimal asDecimal;
            if (TryParse(text, out asDecimal, out result))
            {
                return true;
            }
            result = 0;
            return false;
        }

        /// <summary>
        /// Reads a number as a decimal, with the same rules as the double overload.
        /// </summary>
        public static bool BoardTryParseNumber(this string text, out decimal result)
        {
            double asDouble;
            if (TryParse(text, out result, out asDouble))
            {
                return true;
            }
            result = 0;
            return false;
        }

        private static bool TryParse(string text, out decimal asDecimal, out double asDouble)
        {
            asDecimal = 0;
            asDouble = 0;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            string trimmed = text.Trim();
            bool negative = false;
            if (trimmed.Length > 2 && trimmed[0] == '(' && trimmed[trimmed.Length - 1] == ')')
            {
                negative = true;
                trimmed = trimmed.Substring(1, trimmed.Length - 2).Trim();
            }
            foreach (var culture in new[] { CultureInfo.CurrentCulture, CultureInfo.InvariantCulture })
            {
                if (double.TryParse(trimmed, NumberInput, culture, out asDouble))
                {
                    if (!decimal.TryParse(trimmed, NumberInput, culture, out asDecimal))
                    {
                        asDecimal = asDouble > (double)decimal.MaxValue ? decimal.MaxValue : asDouble < (double)decimal.MinValue ? decimal.MinValue : (decimal)asDouble;
                    }
                    if (negative)
                    {
                        asDouble = -asDouble;
                        asDecimal = -asDecimal;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The text with its first letter in upper case (as month and day names are shown in
        /// headers); null and empty text are returned as they are.
        /// </summary>
        public static string CapitalizeFirstLetter(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            return char.ToUpper(text[0], CultureInfo.CurrentCulture) + text.Substring(1);
        }
    }
}
