using System;
using System.Windows;

namespace BoardUtilities
{
    /// <summary>
    /// Handler of the insertion of a control into a page designer.
    /// </summary>
    public delegate void ObjectInsertedDelegate(object sender, FrameworkElement element);
}
