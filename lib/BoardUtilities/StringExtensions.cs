using System.Text;

namespace BoardUtilities
{
    /// <summary>
    /// Turning identifiers into text for the user.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Splits a name written in one word into its parts: a space goes before each capital
        /// letter that follows a small letter or a digit, and before each run of digits that
        /// follows a letter ("StackedBars" gives "Stacked Bars", "Top10Items" gives
        /// "Top 10 Items"). Null gives null.
        /// </summary>
        public static string AddWhiteSpaceBeforeCapitalLetterOrNumber(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var result = new StringBuilder(text.Length + 8);
            result.Append(text[0]);
            for (int i = 1; i < text.Length; i++)
            {
                char previous = text[i - 1];
                char current = text[i];
                bool capitalAfterWord = char.IsUpper(current) && (char.IsLower(previous) || char.IsDigit(previous));
                bool numberAfterWord = char.IsDigit(current) && char.IsLetter(previous);
                if (capitalAfterWord || numberAfterWord)
                {
                    result.Append(' ');
                }
                result.Append(current);
            }
            return result.ToString();
        }
    }
}
