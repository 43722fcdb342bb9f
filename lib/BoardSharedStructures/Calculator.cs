/*
 * Lets the user edit a numeric cell with a keypad calculator and gives back the number the typed
 * expression evaluates to. The constructor builds a text display and a 5×4 keypad. Keypad clicks,
 * and Shift+Enter in the display, change the display's text. Value evaluates that text on each
 * read through TryEvaluate, which runs the private recursive-descent ExpressionParser. Parsing
 * uses the current culture's number format, the same culture that gives the keypad its
 * decimal-separator key.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The calculator that edits a numeric cell: a display that starts with the cell's text, a
    /// keypad, and OK and Cancel buttons for the window that shows it. The display may hold an
    /// expression (+, -, *, /, parentheses); its result is the value given back.
    /// </summary>
    public class Calculator : DataEntryHelperControl
    {
        /// <summary>
        /// The only state of the calculator: the keypad writes into it, and Value and ShowResult
        /// read from it.
        /// </summary>
        private readonly TextBox _display;

        /// <summary>
        /// Creates the calculator of a cell, showing the given text.
        /// </summary>
        public Calculator(BoardDataViewValue editedValue, string text)
            : base(editedValue)
        {
            _display = new TextBox
            {
                Text = text ?? string.Empty,
                TextAlignment = TextAlignment.Right,
                FontSize = 16,
                Margin = new Thickness(0, 0, 0, 5),
            };
            _display.KeyDown += DisplayKeyDown;

            // Five rows of four match the twenty keys below, which fill the grid row by row in
            // array order.
            var keypad = new UniformGrid { Rows = 5, Columns = 4 };
            // The decimal key comes from the current culture, the same culture the parser reads,
            // so numbers typed with it parse.
            string[] keys =
            {
                "7", "8", "9", "/",
                "4", "5", "6", "*",
                "1", "2", "3", "-",
                "0", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "=", "+",
                "C", "\u2190", "(", ")",
            };
            foreach (string key in keys)
            {
                // Keys cannot take focus, so clicking one leaves keyboard focus and the caret in
                // the display.
                var button = new Button { Content = key, Margin = new Thickness(2), MinWidth = 40, MinHeight = 30, Focusable = false };
                button.Click += KeyClick;
                keypad.Children.Add(button);
            }

            ShowEditor(_display, keypad);
            // Focus and the caret go to the end once the control is loaded, so typing continues
            // after the cell's own text.
            Loaded += (sender, e) =>
            {
                _display.Focus();
                _display.CaretIndex = _display.Text.Length;
            };
        }

        /// <summary>
        /// The result of the display: a number; null when the display is empty; the cell's value
        /// as it was when the display cannot be read.
        /// </summary>
        public override object Value
        {
            get
            {
                // The result is worked out on every read. For example, "2+3*4" gives 14.0, "   "
                // gives null, and "1/0" or "2+" gives the cell's unformatted value back.
                string text = _display.Text == null ? string.Empty : _display.Text.Trim();
                if (text.Length == 0)
                {
                    return null;
                }
                double result;
                if (TryEvaluate(text, out result))
                {
                    return result;
                }
                return EditedValue == null ? null : EditedValue.UnformattedValue;
            }
        }

        private void DisplayKeyDown(object sender, KeyEventArgs e)
        {
            // Only Shift+Enter is handled here. Every other key, plain Enter included, is left to
            // the text box and the controls around it.
            if (e.Key == Key.Enter && (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                ShowResult();
                e.Handled = true;
            }
        }

        private void KeyClick(object sender, RoutedEventArgs e)
        {
            // The button's content is its key text from the keys array, so it can be matched
            // directly.
            string key = (string)((Button)sender).Content;
            switch (key)
            {
                case "=":
                    ShowResult();
                    break;
                case "C":
                    _display.Text = string.Empty;
                    break;
                // The left-arrow key removes the last character. On an empty display it does
                // nothing.
                case "\u2190":
                    if (_display.Text.Length > 0)
                    {
                        _display.Text = _display.Text.Substring(0, _display.Text.Length - 1);
                    }
                    break;
                default:
                    // Digits, operators, the decimal separator and parentheses are appended as
                    // typed, without checking. The parser judges them only later.
                    _display.Text += key;
                    break;
            }
            // The caret is moved to the end after every key, so typed input also lands after the
            // keypad's changes.
            _display.CaretIndex = _display.Text.Length;
        }

        private void ShowResult()
        {
            double result;
            // When the text does not evaluate, it stays as typed so the user can correct it.
            if (TryEvaluate(_display.Text, out result))
            {
                _display.Text = result.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// Evaluates an expression of numbers (written in the current culture, group separators
        /// allowed), + - * /, unary signs and parentheses, with the usual precedence.
        /// </summary>
        internal static bool TryEvaluate(string text, out double result)
        {
            result = 0;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            var parser = new ExpressionParser(text);
            // An evaluation that gives a non-finite value is rejected. For example, "1/0" gives
            // infinity, so this returns false.
            return parser.TryParse(out result) && !double.IsNaN(result) && !double.IsInfinity(result);
        }

        /// <summary>
        /// Grammar: expression = term {(+|-) term}; term = factor {(*|/|x|X) factor}; factor = sign
        /// factor | "(" expression ")" | number [%]. _position advances as characters are consumed.
        /// </summary>
        private sealed class ExpressionParser
        {
            private readonly string _text;
            /// <summary>
            /// The number format is captured once, when the parser is created.
            /// </summary>
            private readonly NumberFormatInfo _format = CultureInfo.CurrentCulture.NumberFormat;
            private int _position;

            public ExpressionParser(string text)
            {
                _text = text;
            }

            public bool TryParse(out double result)
            {
                if (!TryExpression(out result))
                {
                    return false;
                }
                SkipSpaces();
                // The whole text must be consumed. "2 3" parses 2, stops before "3", and fails.
                return _position == _text.Length;
            }

            private bool TryExpression(out double result)
            {
                if (!TryTerm(out result))
                {
                    return false;
                }
                while (true)
                {
                    SkipSpaces();
                    // The loop folds operators from the left, so "10-2-3" gives (10-2)-3 = 5.
                    if (Peek('+') || Peek('-'))
                    {
                        char op = _text[_position++];
                        double right;
                        if (!TryTerm(out right))
                        {
                            return false;
                        }
                        result = op == '+' ? result + right : result - right;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            private bool TryTerm(out double result)
            {
                if (!TryFactor(out result))
                {
                    return false;
                }
                while (true)
                {
                    SkipSpaces();
                    // Both x and X multiply. Any operator other than '/' multiplies.
                    if (Peek('*') || Peek('/') || Peek('x') || Peek('X'))
                    {
                        char op = _text[_position++];
                        double right;
                        if (!TryFactor(out right))
                        {
                            return false;
                        }
                        result = op == '/' ? result / right : result * right;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            private bool TryFactor(out double result)
            {
                result = 0;
                SkipSpaces();
                // Signs recurse, so "--3" gives 3 and "-+2" gives -2.
                if (Peek('-') || Peek('+'))
                {
                    bool negative = _text[_position++] == '-';
                    if (!TryFactor(out result))
                    {
                        return false;
                    }
                    result = negative ? -result : result;
                    return true;
                }
                if (Peek('('))
                {
                    _position++;
                    if (!TryExpression(out result))
                    {
                        return false;
                    }
                    SkipSpaces();
                    if (!Peek(')'))
                    {
                        return false;
                    }
                    _position++;
                    return true;
                }
                // A percent sign cannot start a factor.
                if (Peek('%'))
                {
                    return false;
                }
                return TryNumber(out result);
            }

            private bool TryNumber(out double result)
            {
                int start = _position;
                while (_position < _text.Length && IsNumberChar(_text[_position]))
                {
                    _position++;
                }
                string number = _text.Substring(start, _position - start);
                if (number.Length == 0)
                {
                    result = 0;
                    return false;
                }
                // Signs and exponents are not accepted here. Signs are handled by TryFactor. In
                // "1E5" the scan stops at "E", which later makes TryParse fail.
                if (!double.TryParse(number, NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, _format, out result))
                {
                    return false;
                }
                // A trailing percent sign divides by a hundred.
                SkipSpaces();
                // For example, "50%" gives 0.5 and "200*10%" gives 20.
                if (Peek('%'))
                {
                    _position++;
                    result /= 100;
                }
                return true;
            }

            private bool IsNumberChar(char c)
            {
                // A group separator counts only when it is not blank. A space (or other
                // whitespace) separator is left to separate tokens, while in en-US "1,234.5" reads
                // as 1234.5.
                return char.IsDigit(c)
                    || _format.NumberDecimalSeparator.IndexOf(c) >= 0
                    || (_format.NumberGroupSeparator.Length > 0 && _format.NumberGroupSeparator.IndexOf(c) >= 0 && _format.NumberGroupSeparator.Trim().Length > 0);
            }

            private bool Peek(char c)
            {
                // Reading past the end gives false, so callers need no bounds check.
                return _position < _text.Length && _text[_position] == c;
            }

            private void SkipSpaces()
            {
                while (_position < _text.Length && char.IsWhiteSpace(_text[_position]))
                {
                    _position++;
                }
            }
        }
    }
}
