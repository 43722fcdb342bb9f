using System;

namespace BoardUtilities
{
    public class BoardControlCollection
    {
    }
}
