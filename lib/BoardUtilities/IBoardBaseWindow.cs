using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a user control that is shown as the content of a product dialog window.
    /// </summary>
    public interface IBoardBaseWindow
    {
    }
}
