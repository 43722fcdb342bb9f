using System;

namespace BoardUtilities
{
    /// <summary>
    /// The value of a cell that holds a time interval.
    /// </summary>
    [Serializable]
    public class BoardIntervalTime
    {
    }
}
