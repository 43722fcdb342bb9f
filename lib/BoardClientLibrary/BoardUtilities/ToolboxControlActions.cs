using System;

namespace BoardUtilities
{
    public static class ToolboxControlActions
    {
    }
}
