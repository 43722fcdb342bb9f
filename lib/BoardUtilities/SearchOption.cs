using System;

namespace BoardUtilities
{
    /// <summary>
    /// How a search matches and where it looks.
    /// </summary>
    public enum SearchOption
    {
        BeginsWith,
        ANYWHERE,
        ActiveDB,
        AllRecords,
        Anywhere,
        All,
        AllInformations,
        LightMembers,
    }
}
