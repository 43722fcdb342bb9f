using System;

namespace ViewModelUtils
{
    /// <summary>
    /// Sent when the client switches between design mode and play mode.
    /// </summary>
    public class IsDesignModeMessage : Message
    {
    }
}
