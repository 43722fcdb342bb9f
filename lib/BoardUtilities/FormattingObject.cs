using System;

namespace BoardUtilities
{
    public class FormattingObject
    {
    }
}
