namespace BoardUtilities
{
    /// <summary>
    /// Conversions of the number formats that settings keep (custom .NET numeric formats such as
    /// "#,##0.00" or "$#,##0 USD").
    /// </summary>
    public static class NumericFormatExtensions
    {
        /// <summary>
        /// The composite format that shows one value with the given number format: "#,##0.00"
        /// gives "{0:#,##0.00}". Null when there is no format, so that the caller keeps its own
        /// default. Braces in the format are doubled so that they stay literal text.
        /// </summary>
        public static string NumericFormatToStringFormat(this string numericFormat)
        {
            if (string.IsNullOrEmpty(numericFormat))
            {
                return null;
            }
            return "{0:" + numericFormat.Replace("{", "{{").Replace("}", "}}") + "}";
        }
    }
}
