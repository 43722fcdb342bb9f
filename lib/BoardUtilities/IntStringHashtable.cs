using System;

namespace BoardUtilities
{
    public class IntStringHashtable
    {
    }
}
