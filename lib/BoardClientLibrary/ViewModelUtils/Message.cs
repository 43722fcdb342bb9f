using System;

namespace ViewModelUtils
{
    public class Message
    {
    }
}
