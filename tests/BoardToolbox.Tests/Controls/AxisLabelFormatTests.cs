/*
 * Checks that an axis label format string splits into prefix, postfix, decimal count,
 * thousands-separator flag and percent flag. It also checks that changing one part rebuilds the
 * string, raises the change callback and changes how values are printed.
 */
using System.Globalization;
using System.Threading;
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class AxisLabelFormatTests
    {
        public AxisLabelFormatTests()
        {
            // Fixes the test thread's culture so "," groups thousands and "." marks decimals;
            // under another culture the expected strings such as "$1,234.50 USD" would not match.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        [Fact]
        public void ParsesAFormatAndComposesItBackWhenAPartChanges()
        {
            var calls = 0;
            // The callback counts change notifications. It ends at 1 after one property change, so
            // parsing in the constructor raises none.
            var format = new AxisLabelFormat("$#,##0.00 USD", () => calls++);

            Assert.Equal("$", format.Prefix);
            Assert.Equal(" USD", format.Postfix);
            Assert.Equal(2, format.NumberOfDecimals);
            Assert.True(format.UseThousandsSeparator);
            Assert.False(format.IsPercent);
            Assert.Equal("$1,234.50 USD", format.FormatValueWithPreAndPost(1234.5));

            format.NumberOfDecimals = 0;

            Assert.Equal("$#,##0 USD", format.LabelFormat);
            // With zero decimals, 1234.5 is rounded to a whole number and prints as "1,235"
            // between the unchanged prefix and postfix.
            Assert.Equal("$1,235 USD", format.FormatValueWithPreAndPost(1234.5));
            Assert.Equal(1, calls);
        }

        [Fact]
        public void PercentIsKeptInTheFormatButDoesNotScaleTheValue()
        {
            var format = new AxisLabelFormat("#,##0.0%");

            Assert.True(format.IsPercent);
            Assert.Equal("#,##0.0", format.NumberFormat);
            // The percent flag stays set but the value is not multiplied by 100, and no "%" is
            // printed: 12.5 comes out as "12.5".
            Assert.Equal("12.5", format.FormatValueWithPreAndPost(12.5));
        }

        [Fact]
        public void APercentSignInThePostfixIsQuoted()
        {
            var format = new AxisLabelFormat(null);
            format.Postfix = " %";

            // A null format starts from "#,##0". The postfix "%" is wrapped in double quotes so
            // that .NET custom numeric formatting treats it as literal text rather than as a
            // percent scale.
            Assert.Equal("#,##0 \"%\"", format.LabelFormat);
        }
    }
}
