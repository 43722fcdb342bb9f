using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// A cell of a grid built from a layout result: its value (as received, as edited and as
    /// shown), its format, its locks and the grid that owns it.
    /// </summary>
    public class BoardDataViewValue : BoardAbstractValue, IBoardDataViewValue
    {
        private object _originalValue;
        private object _unformattedValue;
        private object _previousValue;
        private string _formattedValue;
        private IBoardValueOwner _owner;
        private Brush _backColor;
        private Brush _foreColor;
        private Brush _rightBorderColor;
        private Brush _bottomBorderColor;
        private Thickness _rightBorderThickness;
        private Thickness _bottomBorderThickness;
        private FontFamily _fontFamily;
        private double _fontSize = double.NaN;
        private bool _isBold;
        private bool _isItalic;
        private TextAlignment _textAlignment = TextAlignment.Right;
        private TextWrapping _textWrapping = TextWrapping.NoWrap;
        private string _preSymbol;
        private string _postSymbol;
        private int _decDigits = -1;
        private bool _formatNegativeNumbersWithParentheses;
        private bool _isLockedByUser;
        private bool _isLockedByLayout;
        private bool _isTotalLockedByLayout;
        private bool _preventLockedTotal;
        private string _validationErrorMessage;
        private object _toolTip;
        private string _suggestedValue;
        private string _toolImage;

        /// <summary>
        /// The grid the cell belongs to.
        /// </summary>
        public IBoardValueOwner Owner
        {
            get { return _owner; }
            set { SetField(ref _owner, value, "Owner"); }
        }

        /// <summary>
        /// The value as it came from the server.
        /// </summary>
        public object OriginalValue
        {
            get { return _originalValue; }
            protected set { SetField(ref _originalValue, value, "OriginalValue"); }
        }

        /// <summary>
        /// The value being edited (text, number, date, member, document, ...).
        /// </summary>
        public object UnformattedValue
        {
            get { return _unformattedValue; }
            set { SetField(ref _unformattedValue, value, "UnformattedValue"); }
        }

        /// <summary>
        /// The value the cell held before the last edit; null when it was not edited.
        /// </summary>
        public object PreviousValue
        {
            get { return _previousValue; }
            set { SetField(ref _previousValue, value, "PreviousValue"); }
        }

        /// <summary>
        /// The value as shown.
        /// </summary>
        public string FormattedValue
        {
            get { return _formattedValue; }
            set { SetField(ref _formattedValue, value, "FormattedValue"); }
        }

        /// <summary>
        /// Background brush.
        /// </summary>
        public Brush BackColor
        {
            get { return _backColor; }
            set { SetField(ref _backColor, value, "BackColor"); }
        }

        /// <summary>
        /// Text brush.
        /// </summary>
        public Brush ForeColor
        {
            get { return _foreColor; }
            set { SetField(ref _foreColor, value, "ForeColor"); }
        }

        /// <summary>
        /// Brush of the right (and left, on the first column) border.
        /// </summary>
        public Brush RightBorderColor
        {
            get { return _rightBorderColor; }
            set { SetField(ref _rightBorderColor, value, "RightBorderColor"); }
        }

        /// <summary>
        /// Brush of the bottom border.
        /// </summary>
        public Brush BottomBorderColor
        {
            get { return _bottomBorderColor; }
            set { SetField(ref _bottomBorderColor, value, "BottomBorderColor"); }
        }

        /// <summary>
        /// Thickness of the vertical borders.
        /// </summary>
        public Thickness RightBorderThickness
        {
            get { return _rightBorderThickness; }
            set { SetField(ref _rightBorderThickness, value, "RightBorderThickness"); }
        }

        /// <summary>
        /// Thickness of the horizontal borders.
        /// </summary>
        public Thickness BottomBorderThickness
        {
            get { return _bottomBorderThickness; }
            set { SetField(ref _bottomBorderThickness, value, "BottomBorderThickness"); }
        }

        /// <summary>
        /// Font family; null uses the grid's.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return _fontFamily; }
            set { SetField(ref _fontFamily, value, "FontFamily"); }
        }

        /// <summary>
        /// Font size; NaN uses the grid's.
        /// </summary>
        public double FontSize
        {
            get { return _fontSize; }
            set { SetField(ref _fontSize, value, "FontSize"); }
        }

        /// <summary>
        /// Bold text.
        /// </summary>
        public bool IsBold
        {
            get { return _isBold; }
            set { SetField(ref _isBold, value, "IsBold"); }
        }

        /// <summary>
        /// Italic text.
        /// </summary>
        public bool IsItalic
        {
            get { return _isItalic; }
            set { SetField(ref _isItalic, value, "IsItalic"); }
        }

        /// <summary>
        /// Text alignment.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return _textAlignment; }
            set { SetField(ref _textAlignment, value, "TextAlignment"); }
        }

        /// <summary>
        /// Text wrapping.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return _textWrapping; }
            set { SetField(ref _textWrapping, value, "TextWrapping"); }
        }

        /// <summary>
        /// Text shown before the value.
        /// </summary>
        public string PreSymbol
        {
            get { return _preSymbol; }
            set { SetField(ref _preSymbol, value, "PreSymbol"); }
        }

        /// <summary>
        /// Text shown after the value.
        /// </summary>
        public string PostSymbol
        {
            get { return _postSymbol; }
            set { SetField(ref _postSymbol, value, "PostSymbol"); }
        }

        /// <summary>
        /// Decimal digits of numbers; -1 shows as many as the value has.
        /// </summary>
        public int DecDigits
        {
            get { return _decDigits; }
            set { SetField(ref _decDigits, value, "DecDigits"); }
        }

        /// <summary>
        /// Negative numbers are written in parentheses.
        /// </summary>
        public bool FormatNegativeNumbersWithParentheses
        {
            get { return _formatNegativeNumbersWithParentheses; }
            set { SetField(ref _formatNegativeNumbersWithParentheses, value, "FormatNegativeNumbersWithParentheses"); }
        }

        /// <summary>
        /// The user locked the cell, so spreading totals leaves it as it is.
        /// </summary>
        public bool IsLockedByUser
        {
            get { return _isLockedByUser; }
            set
            {
                SetField(ref _isLockedByUser, value, "IsLockedByUser");
                OnPropertyChanged("IsLocked");
            }
        }

        /// <summary>
        /// The layout locks the cell against data entry.
        /// </summary>
        public bool IsLockedByLayout
        {
            get { return _isLockedByLayout; }
            set
            {
                SetField(ref _isLockedByLayout, value, "IsLockedByLayout");
                OnPropertyChanged("IsLocked");
            }
        }

        /// <summary>
        /// The cell is locked, by the user or by the layout.
        /// </summary>
        public bool IsLocked
        {
            get { return _isLockedByUser || _isLockedByLayout; }
        }

        /// <summary>
        /// The cell is a total that the layout locks.
        /// </summary>
        public bool IsTotalLockedByLayout
        {
            get { return _isTotalLockedByLayout; }
            set { SetField(ref _isTotalLockedByLayout, value, "IsTotalLockedByLayout"); }
        }

        /// <summary>
        /// The cell is a locked total.
        /// </summary>
        public bool IsLockedTotal
        {
            get { return _isTotalLockedByLayout; }
        }

        /// <summary>
        /// A locked total depends on the cell, so the cell cannot be edited.
        /// </summary>
        public bool PreventLockedTotal
        {
            get { return _preventLockedTotal; }
            set { SetField(ref _preventLockedTotal, value, "PreventLockedTotal"); }
        }

        /// <summary>
        /// Why the last value entered was refused; empty when it was accepted.
        /// </summary>
        public string ValidationErrorMessage
        {
            get { return _validationErrorMessage; }
            set { SetField(ref _validationErrorMessage, value, "ValidationErrorMessage"); }
        }

        /// <summary>
        /// The tooltip of the cell (text or content).
        /// </summary>
        public object ToolTip
        {
            get { return _toolTip; }
            set { SetField(ref _toolTip, value, "ToolTip"); }
        }

        /// <summary>
        /// The value the server suggests for the cell, as shown; null for none.
        /// </summary>
        public string SuggestedValue
        {
            get { return _suggestedValue; }
            set { SetField(ref _suggestedValue, value, "SuggestedValue"); }
        }

        /// <summary>
        /// The image of the data-entry helper of the cell: a calendar for dates, a calculator for
        /// numbers, a text editor otherwise. Can be set to another image.
        /// </summary>
        public string ToolImage
        {
            get { return _toolImage ?? DefaultToolImage(); }
            set { SetField(ref _toolImage, value, "ToolImage"); }
        }

        /// <summary>
        /// Stores the value received from the server and shows it: numbers with the cell's
        /// decimal digits (zero as empty when <paramref name="hideZeros"/> is set), dates as
        /// dates, anything else as text. The edit state is cleared.
        /// </summary>
        public void SetOriginalValue(bool hideZeros, object value)
        {
            OriginalValue = value;
            UnformattedValue = value;
            PreviousValue = null;
            FormattedValue = Format(value, hideZeros);
        }

        /// <summary>
        /// Stores an edited value and shows it with the block's settings; the value held before is
        /// kept in <see cref="PreviousValue"/>.
        /// </summary>
        public void SetUnformattedValue(Block block, object value)
        {
            PreviousValue = UnformattedValue;
            UnformattedValue = value;
            if (block != null && block.DecDigits >= 0 && IsNumericColumn())
            {
                DecDigits = block.DecDigits;
            }
            FormattedValue = Format(value, block != null && block.HideZeros);
        }

        /// <summary>
        /// Stores the value the server suggests, shown with the block's settings; null clears it.
        /// </summary>
        public void SetSuggestedValue(Block block, object value)
        {
            SuggestedValue = value == null ? null : Format(value, block != null && block.HideZeros);
        }

        /// <summary>
        /// True when the cell holds a value: not null, not empty and, for numbers, not zero.
        /// </summary>
        public bool HasValidValue()
        {
            object value = UnformattedValue ?? OriginalValue;
            if (value == null || value is DBNull)
            {
                return false;
            }
            var list = value as ICollection;
            if (list != null)
            {
                return list.Count > 0;
            }
            string text = value.ToString();
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            double number;
            return !(IsNumber(value) && text.BoardTryParseNumber(out number) && number == 0);
        }

        /// <summary>
        /// True for a detail value: both its row and its column are values.
        /// </summary>
        public bool IsLTVGValue()
        {
            return RowAttribute != null && ColumnAttribute != null && RowAttribute.LTVGtype.IsValue() && ColumnAttribute.LTVGtype.IsValue();
        }

        /// <summary>
        /// True for a value or a total: its row and its column are each a value or a total.
        /// </summary>
        public bool IsLTVGValueOrTotal()
        {
            return RowAttribute != null && ColumnAttribute != null
                && (RowAttribute.LTVGtype.IsValue() || RowAttribute.LTVGtype.IsTotal())
                && (ColumnAttribute.LTVGtype.IsValue() || ColumnAttribute.LTVGtype.IsTotal());
        }

        /// <summary>
        /// The block of the cell's column; empty when the column has none.
        /// </summary>
        public Guid GetBlockID()
        {
            return ColumnAttribute == null ? Guid.Empty : ColumnAttribute.BlockID;
        }

        /// <summary>
        /// The value as a number; 0 when it is empty or not a number.
        /// </summary>
        public double GetNumericValue()
        {
            object value = OriginalValue;
            if (value == null)
            {
                return 0;
            }
            if (IsNumber(value))
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            double number;
            return value.ToString().BoardTryParseNumber(out number) ? number : 0;
        }

        /// <summary>
        /// The value as shown; empty for none.
        /// </summary>
        public string GetFormattedValue()
        {
            return FormattedValue ?? string.Empty;
        }

        /// <summary>
        /// The code of the row kind; -1 when the row is not described.
        /// </summary>
        public int GetRowLTVGenum()
        {
            return RowAttribute == null ? -1 : (int)RowAttribute.LTVGtype;
        }

        /// <summary>
        /// The code of the column kind; -1 when the column is not described.
        /// </summary>
        public int GetColumnLTVGenum()
        {
            return ColumnAttribute == null ? -1 : (int)ColumnAttribute.LTVGtype;
        }

        /// <summary>
        /// The code of the column's data type; -1 when the column is not described.
        /// </summary>
        public int GetColumnTypeEnum()
        {
            return ColumnAttribute == null ? -1 : (int)ColumnAttribute.ColumnType;
        }

        /// <summary>
        /// True when the column is described.
        /// </summary>
        public bool HasColumnAttribute()
        {
            return ColumnAttribute != null;
        }

        /// <summary>
        /// The value as shown.
        /// </summary>
        public override string ToString()
        {
            return GetFormattedValue();
        }

        /// <summary>
        /// Writes a number as a cell shows it: with the given decimal digits (all of them when
        /// negative) and thousands separators, a minus sign or parentheses for negative numbers,
        /// and nothing for zero when <paramref name="hideZeros"/> is set.
        /// </summary>
        public static string FormatNumericCell(SpreadColAttribute columnAttribute, double value, int decDigits, bool hideZeros, bool formatNegativeNumbersWithParentheses)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return string.Empty;
            }
            if (hideZeros && value == 0)
            {
                return string.Empty;
            }
            string pattern = decDigits >= 0 ? "N" + decDigits.ToString(CultureInfo.InvariantCulture) : "#,0.###############";
            string text = Math.Abs(value).ToString(pattern, CultureInfo.CurrentCulture);
            bool showsZero = decDigits >= 0 ? Math.Round(Math.Abs(value), Math.Min(decDigits, 15)) == 0 : value == 0;
            if (value < 0 && !showsZero)
            {
                return formatNegativeNumbersWithParentheses ? "(" + text + ")" : CultureInfo.CurrentCulture.NumberFormat.NegativeSign + text;
            }
            return text;
        }

        private string Format(object value, bool hideZeros)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }
            if (value is DateTime)
            {
                var date = (DateTime)value;
                bool dateOnly = ColumnAttribute != null && ColumnAttribute.ColumnType == ColumnTypeEnum.Date;
                return dateOnly || date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToString(CultureInfo.CurrentCulture);
            }
            double number;
            if (IsNumber(value))
            {
                return FormatNumericCell(ColumnAttribute, Convert.ToDouble(value, CultureInfo.InvariantCulture), DecDigits, hideZeros, FormatNegativeNumbersWithParentheses);
            }
            string text = value.ToString();
            if (IsNumericColumn() && text.Length > 0 && text.BoardTryParseNumber(out number))
            {
                return FormatNumericCell(ColumnAttribute, number, DecDigits, hideZeros, FormatNegativeNumbersWithParentheses);
            }
            return text;
        }

        private bool IsNumericColumn()
        {
            if (ColumnAttribute == null)
            {
                return false;
            }
            switch (ColumnAttribute.ColumnType)
            {
                case ColumnTypeEnum.Number:
                case ColumnTypeEnum.Actual:
                case ColumnTypeEnum.CubeData:
                case ColumnTypeEnum.PartialNumber:
                    return true;
                default:
                    return false;
            }
        }

        private static bool IsNumber(object value)
        {
            return value is double || value is float || value is decimal || value is int || value is long
                || value is short || value is byte || value is uint || value is ulong || value is ushort || value is sbyte;
        }

        private string DefaultToolImage()
        {
            string name = "TextEditor";
            if (ColumnAttribute != null)
            {
                switch (ColumnAttribute.ColumnType)
                {
                    case ColumnTypeEnum.Date:
                    case ColumnTypeEnum.DateTime:
                        name = "Calendar";
                        break;
                    case ColumnTypeEnum.Number:
                    case ColumnTypeEnum.Actual:
                    case ColumnTypeEnum.CubeData:
                    case ColumnTypeEnum.PartialNumber:
                        name = "Calculator";
                        break;
                }
            }
            return "pack://application:,,,/BoardUtilities;component/Images/DataEntry/" + name + ".png";
        }
    }
}
