using System;

namespace BoardUtilities
{
    public class ElementBuilder
    {
    }
}
