using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace BoardUtilities
{
    /// <summary>
    /// The controls held by a container, in their order; saved with the container.
    /// </summary>
    public class BoardControlCollection : ObservableCollection<FrameworkElement>
    {
    }
}
