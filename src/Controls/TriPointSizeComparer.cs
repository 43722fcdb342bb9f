/*
 * Orders TriPoint objects by Size, largest first by default; any direction other than Descending
 * sorts smallest first.
 */
using System;
using System.Collections.Generic;

namespace BoardToolbox.Controls
{
    ///<summary>
    /// Compare #TriPoint by size
    ///</summary>
    public class TriPointSizeComparer : IComparer<TriPoint>
    {
        private SortDirection m_direction = SortDirection.Descending;

        public TriPointSizeComparer()
        {
        }
        public TriPointSizeComparer(SortDirection direction)
        {
            m_direction = direction;
        }

        public int Compare(TriPoint X, TriPoint Y)
        {
            if (X == null && Y == null)
            {
                return 0;
            }

            if (X == null && Y != null)
            {
                // Nulls come first in a descending sort and last in any other; for example, a
                // descending sort of sizes 4, null and 9 gives null, 9, 4.
                return m_direction != SortDirection.Descending ? 1 : -1;
            }

            if (X != null && Y == null)
            {
                return m_direction != SortDirection.Descending ? -1 : 1;
            }

            // The default order is X before Y; note Descending passes Y to CompareTo.
            return m_direction != SortDirection.Descending ? X.Size.CompareTo(Y.Size) : Y.Size.CompareTo(X.Size);
        }
    }
}
