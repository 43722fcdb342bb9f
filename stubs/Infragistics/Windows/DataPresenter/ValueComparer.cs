// Part of the stand-in for the Infragistics WPF 12.1 data grid: the order used for cell values when
// a field has no SortComparer of its own.
using System;
using System.Collections;
using System.Globalization;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Orders values: nulls first, then values of one comparable type by their own order, then by
    /// their text.
    /// </summary>
    internal sealed class ValueComparer : IComparer
    {
        public static readonly ValueComparer Default = new ValueComparer();

        public int Compare(object x, object y)
        {
            if (x is DBNull)
            {
                x = null;
            }

            if (y is DBNull)
            {
                y = null;
            }

            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }

            var comparable = x as IComparable;

            if (comparable != null && x.GetType() == y.GetType())
            {
                return comparable.CompareTo(y);
            }

            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }
    }
}
