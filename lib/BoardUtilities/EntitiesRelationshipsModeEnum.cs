using System;

namespace BoardUtilities
{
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
