using System;

namespace BoardSharedStructures
{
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
