/*
 * Keeps a chart axis label format both as a .NET custom numeric format string and as separate
 * settings (prefix, postfix, decimal count, thousands separator, percent) that can be changed one
 * at a time. The constructor parses these settings out of the given string. Each settings setter
 * then rebuilds the whole string from the settings, recomputes the bare number format and calls
 * the callback. FormatValueWithPreAndPost renders a value by wrapping that bare number format in
 * the prefix and postfix text.
 */
using System;
using System.Linq;
using System.Text;

namespace BoardToolbox.Controls
{
    public class AxisLabelFormat
    {
        #region Public Properties
        /// <summary>
        /// Assigning this directly replaces only the text. The parsed settings and NumberFormat
        /// keep their old values until a settings setter rebuilds the format.
        /// </summary>
        public string LabelFormat { get; set; }
        /// <summary>
        /// Every settings setter follows the same order: store the field, rebuild LabelFormat and
        /// NumberFormat from all settings, then notify, so the callback sees the new format.
        /// </summary>
        public bool UseThousandsSeparator
        {
            get { return this._useThousandsSeparator; }
            set
            {
                this._useThousandsSeparator = value;
                UpdateLabelFormat(this);
                this._callbackAction();
            }
        }
        public bool IsPercent
        {
            get { return this._isPercent; }
            set
            {
                this._isPercent = value;
                UpdateLabelFormat(this);
                this._callbackAction();
            }
        }
        /// <summary>
        /// this property can contain a string which will only be prefix to the axis label
        /// </summary>
        public string Prefix
        {
            get { return this._prefix; }
            set
            {
                this._prefix = value;
                UpdateLabelFormat(this);
                this._callbackAction();
            }
        }
        /// <summary>
        /// this property can contain a string which will only be postfix to the axis label
        /// </summary>
        public string Postfix
        {
            get { return this._postfix; }
            set
            {
                this._postfix = value;
                UpdateLabelFormat(this);
                this._callbackAction();
            }
        }
        /// <summary>
        /// The format passed to string.Format is LabelFormat with the prefix, the postfix and every
        /// '%' removed. A percent value is therefore not multiplied by 100, and the prefix and
        /// postfix are added as separate text.
        /// </summary>
        public string NumberFormat { get { return this._numberFormat; } }
        /// <summary>
        /// Zero or a negative count produces a pattern with no decimal part.
        /// </summary>
        public int NumberOfDecimals
        {
            get { return this._numberOfDecimals; }
            set
            {
                this._numberOfDecimals = value;
                UpdateLabelFormat(this);
                this._callbackAction();
            }
        }
        #endregion Public Properties

        #region Constructors & Destructors
        public AxisLabelFormat(string labelFormat, Action callbackAction = null)
        {
            // A null callback becomes a no-op, so setters can invoke it without checks. The
            // constructor itself never invokes it.
            if (callbackAction == null)
            {
                callbackAction = () =>
                {
                };
            }
            this._callbackAction = callbackAction;
            // A null format falls back to "#,##0".
            this.LabelFormat = labelFormat ?? AxisLabelFormat.DefaultLabelFormat;
            this._useThousandsSeparator = ExtractAxisUseThoudandsSeparator();
            this._isPercent = this.ExtractAxisIsPercent();
            this._prefix = this.ExtractAxisPrefix();
            this._postfix = this.ExtractAxisPostfix();
            this._numberOfDecimals = this.ExtractAxisNumberOfDecimals();
            // Must run after the prefix and postfix are extracted, because NumberFormat is made by
            // cutting their text out of LabelFormat.
            this._numberFormat = this.ExtractAxisNumberFormat();
        }
        #endregion Constructors & Destructors

        #region Public Methods
        /// <summary>
        /// With NumberFormat "#,##0.00", prefix "$" and postfix " pts", the value 1234.5 gives
        /// "$1,234.50 pts", with separators from the current culture. A null value formats as an
        /// empty string, leaving only the prefix and postfix.
        /// </summary>
        public string FormatValueWithPreAndPost(double? value)
        {
            var sb = new StringBuilder(this.Prefix);

            // MagicStrings
            // This is a format copied from: http://msdn.microsoft.com/en-us/library/0c899ak8(v=vs.110).aspx
            sb.Append(string.Format("{0:" + this.NumberFormat + "}", value));
            sb.Append(this.Postfix);

            return sb.ToString();
        }
        #endregion Public Methods

        #region Private Static Methods
        /// <summary>
        /// Builds the pattern in stages. For example, two decimals, thousands separator, percent,
        /// prefix "$" and postfix " pts" give "0.00", then "#,##0.00", then "#,##0.00%", and
        /// finally "$#,##0.00% pts".
        /// </summary>
        private static void UpdateLabelFormat(AxisLabelFormat axisFormat)
        {
            var stringBuilder = new StringBuilder();

            for (var i = 0; i < axisFormat.NumberOfDecimals; i++)
            {
                stringBuilder.Append("0");
            }

            // With no decimals the builder is still empty, so a single integer digit "0" is used
            // instead of a "0." prefix.
            if (stringBuilder.Length == 0)
            {
                stringBuilder.Append("0");
            }
            else
            {
                // Prepend the decimal token:
                stringBuilder.Insert(0, "0.");
            }

            if (axisFormat.UseThousandsSeparator)
            {
                stringBuilder.Insert(0, string.Format("#{0}##", AxisLabelFormat.ThousandSeparator));
            }

            if (axisFormat.IsPercent)
            {
                stringBuilder.Append(string.Format("{0}", AxisLabelFormat.PercentSymbol));
            }

            var finalFormatString = new StringBuilder();

            // A '%' in the prefix or postfix is quoted so that the format treats it as literal
            // text, not as the percent placeholder.
            var prefix = AxisLabelFormat.EscapePercent(axisFormat.Prefix);
            if (!string.IsNullOrEmpty(prefix))
            {
                finalFormatString.Append(prefix);
            }
            finalFormatString.Append(stringBuilder);
            var postfix = AxisLabelFormat.EscapePercent(axisFormat.Postfix);
            if (!string.IsNullOrEmpty(postfix))
            {
                finalFormatString.Append(postfix);
            }

            axisFormat.LabelFormat = finalFormatString.ToString();
            // NumberFormat is derived from the new LabelFormat text, so it must be recomputed
            // after that text is replaced.
            axisFormat._numberFormat = axisFormat.ExtractAxisNumberFormat();
        }

        /// <summary>
        /// For example, 50% of becomes 50"%" of. Text without '%' is returned unchanged.
        /// </summary>
        private static string EscapePercent(string stringToEscape)
        {
            if (!stringToEscape.Contains(AxisLabelFormat.PercentSymbol.ToString()))
            {
                return stringToEscape;
            }
            var result = stringToEscape.Replace(AxisLabelFormat.PercentSymbol.ToString(), string.Format("\"{0}\"", AxisLabelFormat.PercentSymbol.ToString()));
            return result;
        }
        #endregion Private Static Methods

        #region Private Methods
        /// <summary>
        /// The prefix is everything before the first '#', with any pair of adjacent double quotes
        /// removed. A format without '#', such as "0.00", yields no prefix even if text comes
        /// before the digits.
        /// </summary>
        private string ExtractAxisPrefix()
        {
            if (string.IsNullOrEmpty(this.LabelFormat))
            {
                return string.Empty;
            }

            var indexOfFirstSharpSymbol = this.LabelFormat.IndexOf('#');
            return indexOfFirstSharpSymbol != -1 ? this.LabelFormat.Substring(0, indexOfFirstSharpSymbol).Replace("\"\"", "") : string.Empty;
        }

        /// <summary>
        /// The postfix is everything after the last '0', skipping one '%' directly after it and
        /// dropping double quotes. For example, "#,##0.00% pts" gives " pts", and "#,##0" gives an
        /// empty string.
        /// </summary>
        private string ExtractAxisPostfix()
        {
            if (string.IsNullOrEmpty(this.LabelFormat))
            {
                return string.Empty;
            }

            var indexOfLastZeroSymbol = this.LabelFormat.LastIndexOf('0');
            if (indexOfLastZeroSymbol != -1)
            {
                if (this.NextCharIs(AxisLabelFormat.PercentSymbol, indexOfLastZeroSymbol, this.LabelFormat))
                {
                    return LabelFormat.Substring(indexOfLastZeroSymbol + 2).Replace("\"", string.Empty);
                }
                return LabelFormat.Substring(indexOfLastZeroSymbol + 1).Replace("\"", string.Empty);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns false when index is the last position in source, so the lookahead never reads
        /// past the end.
        /// </summary>
        private bool NextCharIs(char charToSearch, int index, string source)
        {
            if (source.Length <= index + 1)
            {
                return false;
            }
            return source[index + 1] == charToSearch;
        }

        /// <summary>
        /// Counts every '0' between the first and second '.' of the format. For example,
        /// "#,##0.00%" gives 2, and a format without '.' gives 0.
        /// </summary>
        private int ExtractAxisNumberOfDecimals()
        {
            if (string.IsNullOrEmpty(this.LabelFormat))
            {
                return 0;
            }

            if (this.LabelFormat.IndexOf('.') != -1)
            {
                var numbers = this.LabelFormat.Split('.')[1];
                return numbers.Count(s => s.Equals('0'));
            }

            return 0;
        }

        /// <summary>
        /// Prefix and Postfix must already match the current LabelFormat, because their text is cut
        /// out of it. The postfix is removed in its quoted form, as UpdateLabelFormat wrote it. For
        /// example, "$#,##0.00% pts" with prefix "$" and postfix " pts" gives "#,##0.00".
        /// </summary>
        private string ExtractAxisNumberFormat()
        {
            if (string.IsNullOrEmpty(this.LabelFormat) || this.LabelFormat.Length == 0)
            {
                return AxisLabelFormat.DefaultLabelFormat;
            }

            if (string.IsNullOrEmpty(this.Prefix) && string.IsNullOrEmpty(this.Postfix))
            {
                return this.LabelFormat.Contains(AxisLabelFormat.PercentSymbol) ? this.LabelFormat.Replace(AxisLabelFormat.PercentSymbol.ToString(), string.Empty) : this.LabelFormat;
            }

            var result = string.Copy(this.LabelFormat);
            if (!string.IsNullOrEmpty(this.Prefix))
            {
                result = result.Replace(this.Prefix, string.Empty);
            }
            if (!string.IsNullOrEmpty(this.Postfix))
            {
                result = result.Replace(EscapePercent(this.Postfix), string.Empty);
            }
            if (result.Contains(AxisLabelFormat.PercentSymbol))
            {
                return result.Replace(AxisLabelFormat.PercentSymbol.ToString(), string.Empty);
            }
            return result;
        }

        private bool ExtractAxisUseThoudandsSeparator()
        {
            return !string.IsNullOrEmpty(this.LabelFormat) && this.LabelFormat.Contains(AxisLabelFormat.ThousandSeparator);
        }

        /// <summary>
        /// As with the separator check above, a '%' anywhere in the format, including in prefix or
        /// postfix text, counts.
        /// </summary>
        private bool ExtractAxisIsPercent()
        {
            return !string.IsNullOrEmpty(this.LabelFormat) && this.LabelFormat.Contains(AxisLabelFormat.PercentSymbol);
        }
        #endregion Private Methods

        #region Fields
        private const string DefaultLabelFormat = "#,##0";
        private const char ThousandSeparator = ',';
        private const char PercentSymbol = '%';
        private bool _useThousandsSeparator;
        private bool _isPercent;
        private string _prefix;
        private string _postfix;
        private int _numberOfDecimals;
        private string _numberFormat;
        private readonly Action _callbackAction;
        #endregion Fields
    }
}
