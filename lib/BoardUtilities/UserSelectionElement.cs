using System;

namespace BoardUtilities
{
    public class UserSelectionElement
    {
    }
}
