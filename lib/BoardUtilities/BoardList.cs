using System;
using System.Collections.Generic;

namespace BoardUtilities
{
    /// <summary>
    /// A list that is saved with a control's settings.
    /// </summary>
    [Serializable]
    public class BoardList<T> : List<T>
    {
    }
}
