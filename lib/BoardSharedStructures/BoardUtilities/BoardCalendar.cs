using System;

namespace BoardUtilities
{
    public class BoardCalendar
    {
    }
}
