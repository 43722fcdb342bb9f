using System;

namespace BoardClientLibrary.ToolboxControls.Heatmap
{
    public enum ColorizerKeyType
    {
        DiscreteInterval,
        Categories,
    }
}
