using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Groups the row and column kinds: values, totals and grand totals.
    /// </summary>
    internal static class LTVGenumKinds
    {
        /// <summary>
        /// A detail value.
        /// </summary>
        internal static bool IsValue(this LTVGenum type)
        {
            switch (type)
            {
                case LTVGenum.Value:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A subtotal or a grand total.
        /// </summary>
        internal static bool IsTotal(this LTVGenum type)
        {
            switch (type)
            {
                case LTVGenum.Total:
                case LTVGenum.TOTAL:
                case LTVGenum.T:
                case LTVGenum.TC:
                case LTVGenum.SubTotal:
                case LTVGenum.LTVGSubtotal:
                case LTVGenum.Value_Total:
                    return true;
                default:
                    return type.IsGrandTotal();
            }
        }

        /// <summary>
        /// A grand total.
        /// </summary>
        internal static bool IsGrandTotal(this LTVGenum type)
        {
            return type == LTVGenum.GrandTotal
                || type == LTVGenum.LockedSubtotalFromGrandTotal || type == LTVGenum.LockedTotalFromGrandTotal;
        }
    }
}
