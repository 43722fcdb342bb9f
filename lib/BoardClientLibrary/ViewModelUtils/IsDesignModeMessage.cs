using System;

namespace ViewModelUtils
{
    public class IsDesignModeMessage
    {
    }
}
