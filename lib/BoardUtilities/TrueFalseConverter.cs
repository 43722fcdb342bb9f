using System;

namespace BoardUtilities
{
    public class TrueFalseConverter
    {
    }
}
