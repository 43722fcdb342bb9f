using System;

namespace BoardSharedStructures.Security
{
    public enum LicenseType
    {
        Regular,
        Designer,
        Administrator,
        Power,
        DataEntry,
        Full,
        LitePlus,
        Summit,
    }
}
