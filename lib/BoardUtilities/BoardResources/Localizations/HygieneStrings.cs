using System;

namespace BoardResources.Localizations
{
    public class HygieneStrings
    {
    }
}
