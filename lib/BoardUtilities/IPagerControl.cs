using System;

namespace BoardUtilities
{
    /// <summary>
    /// Marks a pager: a control that pages through the members of an entity.
    /// </summary>
    public interface IPagerControl
    {
    }
}
