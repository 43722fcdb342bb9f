using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that keeps its size when its container scales its content.
    /// </summary>
    public interface INotAdjustAspectRatio
    {
    }
}
