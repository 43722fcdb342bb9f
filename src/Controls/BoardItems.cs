/*
 * Abstract base type whose non-virtual GetItems returns null.
 */
using System.Collections;
using System.Collections.Generic;

namespace BoardToolbox.Controls
{
    public abstract class BoardItems
    {
        public IEnumerable GetItems()
        {
            return null;
        }
    }
}
