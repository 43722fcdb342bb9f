using System;

namespace BoardUtilities
{
    public class ConfigSettingChangedCI
    {
    }
}
