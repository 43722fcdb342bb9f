using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// The kind of a row or column of a layout result (label, total, value, group, ...).
    /// </summary>
    public enum LTVGenum
    {
        Total,
        Value,
        GrandTotal,
        Detail,
        Label,
        Data,
        G,
        ldv,
        L,
        Item,
        LockedSubtotalFromGrandTotal,
        None,
        Grandtotal,
        T,
        AABM,
        AEBM,
        AttributeRange,
        AttributeValue,
        Child,
        Column,
        Cube,
        D,
        DATA,
        DetailAttributeRange,
        Grand,
        Group,
        Hierarchy,
        InitialDistribution,
        LTVGElementHeader,
        LTVGHeader,
        LTVGSeparator,
        LTVGSubtotal,
        Layout,
        Lead,
        LockedTotalFromGrandTotal,
        Logic,
        NewRow,
        ResultGreen,
        Row,
        SubTotal,
        TC,
        TOTAL,
        TitledHeader,
        Trail,
        Value_Total,
        lbGrDv,
        /// <summary>
        /// A label column of the row entities, as the time bar looks it up: the same kind as
        /// <see cref="Layout"/>.
        /// </summary>
        Entity = Layout,
    }
}
