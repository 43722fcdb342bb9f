using System;

namespace ViewModelUtils
{
    public class FontChangedMessage
    {
    }
}
