using System;
using System.Windows;

namespace BoardUtilities
{
    /// <summary>
    /// Handler of the removal of a control from a page designer; <paramref name="element"/> is
    /// null when several controls were removed at once.
    /// </summary>
    public delegate void ObjectDeletedDelegate(object sender, FrameworkElement element);
}
