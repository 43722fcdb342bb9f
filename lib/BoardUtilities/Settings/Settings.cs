using System;

namespace BoardUtilities.Settings
{
    public class Settings
    {
    }
}
