using System;

namespace BoardClientLibrary.ToolboxControls.Dataview
{
    public class CompareMode
    {
    }
}
