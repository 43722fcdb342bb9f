using System;

namespace BoardUtilities
{
    public class RenameQueryControl
    {
    }
}
