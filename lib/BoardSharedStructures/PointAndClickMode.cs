using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How a block takes part in point-and-click formulas.
    /// </summary>
    public enum PointAndClickMode
    {
        None,
        TextCubeBlock,
        AlgorithmBlock,
        DeepestEntityLevel,
        pointAndClick,
        pointAndClickNoLink,
        Cube,
        TextBlock,
        CreateBlock,
        CubeBasedOn,
        Off,
    }
}
