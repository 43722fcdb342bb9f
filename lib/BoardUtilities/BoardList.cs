using System;

namespace BoardUtilities
{
    public class BoardList<T>
    {
    }
}
