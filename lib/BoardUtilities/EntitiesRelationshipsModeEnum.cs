using System;

namespace BoardUtilities
{
    /// <summary>
    /// How the members of related entities are shown. The converters name the same modes in three
    /// ways: Code and CODE are C, Description and DESC are D, CDesc and EXTENDED are CD, and
    /// DEFAULT is Defaults.
    /// </summary>
    public enum EntitiesRelationshipsModeEnum
    {
        C,
        D,
        CD,
        Defaults,
        Code = C,
        Description = D,
        CDesc = CD,
        DEFAULT = Defaults,
        CODE = C,
        EXTENDED = CD,
        DESC = D,
    }
}
