using System;

namespace BoardUtilities
{
    /// <summary>
    /// Where the values suggested for data entry come from.
    /// </summary>
    public enum SuggestedValuesType
    {
        Internal,
        External,
        None,
        ValidValues,
        Cube,
        List,
        Block,
        InfocubeSlice,
        SpecifiedList,
        QueryList,
        NoValues,
        Norm,
    }
}
