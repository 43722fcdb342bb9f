using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a control that can sit inside an ATO (data entry) container and take part in its
    /// save and undo.
    /// </summary>
    public interface IATOContainedElement
    {
    }
}
