using System;

namespace BoardSharedStructures.Security
{
    /// <summary>
    /// The kinds of user licence.
    /// </summary>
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
