using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The row kinds that <see cref="IBoardDataViewValue.GetRowLTVGenum"/> codes stand for, as
    /// <see cref="LTVGenum"/> values.
    /// </summary>
    public static class RowLTVGenum
    {
        /// <summary>
        /// The grand-total row at the foot of the table.
        /// </summary>
        public const int Footer = (int)LTVGenum.GrandTotal;

        /// <summary>
        /// A subtotal row of a group at its own level.
        /// </summary>
        public const int SubtotalOwnLevel = (int)LTVGenum.Total;
    }
}
