using System;

namespace BoardUtilities
{
    public class StringStringHashtable
    {
    }
}
