using System;

namespace BoardClientLibrary.ToolboxControls.Heatmap
{
    public static class ColorizersHelper
    {
    }
}
