using System;

namespace ViewModelUtils
{
    public class ScreenCompileMessage
    {
    }
}
