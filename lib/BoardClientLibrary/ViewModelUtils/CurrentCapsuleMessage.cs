using System;

namespace ViewModelUtils
{
    /// <summary>
    /// Sent when the current capsule of the client changes (a capsule is opened or closed).
    /// </summary>
    public class CurrentCapsuleMessage : Message
    {
    }
}
