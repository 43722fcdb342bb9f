/*
 * Kinds of toolbox controls, each with a Description label; TypeToIconConverter maps most of them
 * to an icon resource.
 */
using System;
using System.ComponentModel;
using BoardUtilities.Globalization;

namespace BoardToolbox
{
    /// <summary>
    /// Declaration order sets the integer values, with Matrix as 0. That is also the default of
    /// ToolboxControlWatermark's ControlType dependency property, because its metadata gives no
    /// default.
    /// </summary>
    public enum ToolboxControlType
    {
        [Description("Matrix")]
        Matrix,
        [Description("Folder")]
        Folder,
        [Description("DataView")]
        DataView,
        [Description("Panel")]
        Panel,
        [Description("Carousel")]
        Carousel,
        [Description("Book")]
        Book,
        [Description("Preview")]
        Preview,
        [Description("Trellis")]
        Trellis,
        [Description("TileView")]
        TileView,
        [Description("Navigation")]
        Navigation,
        [Description("Char")]
        Chart,
        [Description("Heatmap")]
        Heatmap,
        [Description("Treemap")]
        Treemap,
        [Description("Map")]
        Map,
        [Description("Timebar")]
        Timebar
    }
}
