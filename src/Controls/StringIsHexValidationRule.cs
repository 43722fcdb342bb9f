/*
 * Accepts only text made of # followed by exactly eight hex digits, such as "#FF00AA11", and
 * returns a localized error for anything else.
 */
namespace BoardToolbox.Controls
{
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows.Controls;

    using global::BoardUtilities.Globalization;

    public class StringIsHexValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string hex = (value ?? string.Empty).ToString();
            Match match = Regex.Match(hex, "^#(?:[0-9a-fA-F]{4}){2}");
            // The pattern has no end anchor, so the length check of 9 rejects trailing text:
            // "#FF00AA11Z" matches but has length 10. A null value becomes an empty string and
            // fails.
            if (!match.Success || hex.Length != 9)
            {
                return new ValidationResult(false, Localize.Me("Not a valid HEX string"));
            }
            return new ValidationResult(true, null);
        }
    }
}
