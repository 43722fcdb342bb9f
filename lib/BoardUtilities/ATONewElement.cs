using System;

namespace BoardUtilities
{
    public class ATONewElement
    {
    }
}
