using System;

namespace ViewModelUtils
{
    public class CurrentCapsuleMessage
    {
    }
}
