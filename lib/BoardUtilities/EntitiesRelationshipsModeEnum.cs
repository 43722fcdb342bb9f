using System;

namespace BoardUtilities
{
    /// <summary>
    /// How the members of related entities are shown.
    /// </summary>
    public enum EntitiesRelationshipsModeEnum
    {
        C,
        D,
        CD,
        Defaults,
        Code,
        Description,
        CDesc,
        DEFAULT,
        CODE,
        EXTENDED,
        DESC,
    }
}
