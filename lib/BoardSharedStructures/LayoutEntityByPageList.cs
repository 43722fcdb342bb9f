using System;
using System.Collections.Generic;

namespace BoardSharedStructures
{
    /// <summary>
    /// The entities by page of a layout, in a list of a class of its own so that XAML can write it
    /// with the layout that holds it.
    /// </summary>
    [Serializable]
    public class LayoutEntityByPageList : List<LayoutEntityByPage>
    {
    }
}
