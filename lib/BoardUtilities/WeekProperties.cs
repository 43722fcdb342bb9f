using System;

namespace BoardUtilities
{
    public class WeekProperties
    {
    }
}
