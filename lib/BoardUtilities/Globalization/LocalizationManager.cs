using System;

namespace BoardUtilities.Globalization
{
    public class LocalizationManager
    {
    }
}
