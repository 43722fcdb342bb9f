using System;
using System.Collections.Generic;

namespace Procedures
{
    /// <summary>
    /// The procedures an action offers, in a list of a class of its own so that XAML can write it
    /// with the layout that holds the action.
    /// </summary>
    [Serializable]
    public class CoreProcedureList : List<CoreProcedure>
    {
    }
}
