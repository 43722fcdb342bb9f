using System;

namespace BoardUtilities
{
    /// <summary>
    /// How an element is shown: by code, by description, or both.
    /// </summary>
    public enum DisplayEnum
    {
        Description,
        Code,
        CodeAndDesc,
        Desc,
        DisplayDescInCombo,
        DisplayDescAndCodeInCombo,
        DisplayCodeInCombo,
        CodeAndDescription,
        Customized,
    }
}
