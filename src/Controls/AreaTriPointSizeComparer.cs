/*
 * Orders AreaTriPoint objects by Size, largest first unless another direction is given, and puts
 * null entries at one end.
 */
using System;
using System.Collections.Generic;


namespace BoardToolbox.Controls
{
    ///<summary>
    /// Compare #AreaTriPoint by size.
    ///</summary>
    public class AreaTriPointSizeComparer : IComparer<AreaTriPoint>
    {
        private SortDirection m_direction = SortDirection.Descending;

        public AreaTriPointSizeComparer()
        {
        }

        public AreaTriPointSizeComparer(SortDirection direction)
        {
            m_direction = direction;
        }

        public int Compare(AreaTriPoint X, AreaTriPoint Y)
        {
            if (X == null && Y == null)
            {
                return 0;
            }

            if (X == null && Y != null)
            {
                // A null X ranks before any point when descending and after it otherwise, so nulls
                // end up first in a descending sort and last in any other.
                return m_direction != SortDirection.Descending ? 1 : -1;
            }

            if (X != null && Y == null)
            {
                return m_direction != SortDirection.Descending ? -1 : 1;
            }

            // Descending swaps the operands. For example, sizes 3 and 7 compare as 7 against 3,
            // which gives a positive result and puts the larger first.
            return m_direction != SortDirection.Descending ? X.Size.CompareTo(Y.Size) : Y.Size.CompareTo(X.Size);
        }
    }
}
