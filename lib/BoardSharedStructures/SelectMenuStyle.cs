using System;

namespace BoardSharedStructures
{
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
