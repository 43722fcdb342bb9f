using System;

namespace BoardUtilities
{
    public class InputBox
    {
    }
}
