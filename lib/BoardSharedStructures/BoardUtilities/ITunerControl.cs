using System;

namespace BoardUtilities
{
    /// <summary>
    /// A pager control of a screen.
    /// </summary>
    public interface ITunerControl : ITunerState
    {
    }
}
