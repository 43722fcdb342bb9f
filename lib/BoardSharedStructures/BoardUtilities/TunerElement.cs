using System;

namespace BoardUtilities
{
    public class TunerElement
    {
    }
}
