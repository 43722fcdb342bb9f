using System;

namespace BoardSharedStructures
{
    public class RowFormatEditorStandAlone
    {
    }
}
