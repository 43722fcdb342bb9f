using System;

namespace BoardUtilities
{
    public class Element
    {
    }
}
