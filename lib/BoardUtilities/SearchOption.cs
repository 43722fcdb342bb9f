using System;

namespace BoardUtilities
{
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
