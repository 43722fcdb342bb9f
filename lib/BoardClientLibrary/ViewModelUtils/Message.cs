using System;

namespace ViewModelUtils
{
    /// <summary>
    /// Base of the messages that the client parts exchange through the MVVM Light messenger.
    /// </summary>
    public class Message
    {
    }
}
