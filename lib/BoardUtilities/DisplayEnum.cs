using System;

namespace BoardUtilities
{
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
