using System;

namespace BoardUtilities
{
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
