using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The looks of a navigation menu.
    /// </summary>
    public enum SelectMenuStyle
    {
        Breadcrumb,
        MegaElegant,
        Accordion,
        VerticalFlat,
        HorizontalFlat,
        Horizontal_lines,
        Drop_Down,
        Flat,
        Vertical_Lines,
        BreadCrumb,
    }
}
